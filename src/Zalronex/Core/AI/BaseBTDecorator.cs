/*
 * A single-child pass-through node. Activation, updates and deactivation are forwarded to the
 * first child, and the child's completion status is passed up after the child is deactivated. With
 * no child it can still activate, and it completes with Success on its first update.
 */
using Zalronex.Core;

namespace Zalronex.Core.AI
{
	public class BaseBTDecorator : CompositeBTNode
	{
		public override bool IfCanActivate()
		{
			if (!base.IfCanActivate()) { return false; }
			if (Child == null) { return true; }
			return Child.IfCanActivate();
		}

		public override void ActivateNode()
		{
			base.ActivateNode();
			if(Child != null)
			{
				Child.ActivateNode();
			}
		}

		public override void UpdateNode()
		{
			base.UpdateNode();
			BehTreeNode ch = Child;
			if (ch != null)
			{
				ch.UpdateNode();
			}
			else
			{
				Complete(ENodeStatus.Success);
			}
		}

		protected override void OnChildCompleted(BehTreeNode child, ENodeStatus status)
		{
			base.OnChildCompleted(child, status);
			child.DeactivateNode();
			Complete(status);
		}

		public override void DeactivateNode()
		{
			base.DeactivateNode();
			if(Child != null)
			{
				Child.DeactivateNode();
			}
		}
	}
}
