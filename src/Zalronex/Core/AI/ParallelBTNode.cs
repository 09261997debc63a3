/*
 * Runs all children together, updating each child that has not yet completed. It finishes with
 * Success once every child has completed, whatever their individual statuses, and it can activate
 * only if every child can.
 */
using System.Collections;
using UnityEngine;

namespace Zalronex.Core.AI
{
	[BehTreeInfo("Parallel", "Core/Decorators", true)]
	public class ParallelBTNode : CompositeBTNode
	{
		BitArray m_ChildCompleted = null;

		protected override void NodeSpawned()
		{
			base.NodeSpawned();
			// The completion flags are sized from the child count when the node spawns.
			m_ChildCompleted = new BitArray(Children.Count, false);
		}

		public override bool IfCanActivate()
		{
			if (!base.IfCanActivate()) { return false; }
			
			for(int i = 0;i < Children.Count; ++i)
			{
				if (!Children[i].IfCanActivate())
				{
					return false;
				}
			}

			return true;
		}

		public override void ActivateNode()
		{
			base.ActivateNode();
			m_ChildCompleted.SetAll(false);

			for(int i = 0;i < Children.Count; ++i)
			{
				Children[i].ActivateNode();
			}
		}

		public override void UpdateNode()
		{
			base.UpdateNode();

			for(int i = 0;i < Children.Count; ++i)
			{
				if (!m_ChildCompleted[i])
				{
					Children[i].UpdateNode();
				}
			}

			// This check runs after the updates, so a child that completes during this frame's
			// update counts at once.
			for (int i = 0; i < Children.Count; ++i)
			{
				if (!m_ChildCompleted[i]) { return; }
			}

			Complete(ENodeStatus.Success);
		}

		protected override void OnChildCompleted(BehTreeNode child, ENodeStatus status)
		{
			base.OnChildCompleted(child, status);

			for(int i = 0;i < Children.Count; ++i)
			{
				// Matching by reference marks the finished child, and later updates skip it.
				if (Children[i] == child)
				{
					child.DeactivateNode();
					m_ChildCompleted[i] = true;
				}
			}
		}
	}
}
