/*
 * Top node of a tree. It forwards activation, updates and deactivation to its first child without
 * changing its own active flag. It also restarts that child whenever it completes, so the tree
 * keeps running until deactivated.
 */
using UnityEngine;
using Zalronex.Core;

namespace Zalronex.Core.AI
{
	[BehTreeInfo("Root", "", false)]
	public sealed class RootBTNode : CompositeBTNode
	{
		public override bool IfCanActivate()
		{
			if (!base.IfCanActivate()) { return false; }

			if (Child == null) { return false; }

			return Child.IfCanActivate();
		}

		public override void ActivateNode()
		{
			if(Child != null)
			{
				Child.ActivateNode();
			}
		}

		public override void DeactivateNode()
		{
			if(Child != null)
			{
				Child.DeactivateNode();
			}
		}

		public override void UpdateNode()
		{
			if(Child != null)
			{
				Child.UpdateNode();
			}
		}

		protected override void OnChildCompleted(BehTreeNode child, ENodeStatus status)
		{
			base.OnChildCompleted(child, status);
			child.DeactivateNode();
			child.ActivateNode();
		}
	}
}
