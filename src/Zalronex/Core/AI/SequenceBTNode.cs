/*
 * Runs children one after another from the first. Each Success starts the next child, and the node
 * completes with Success after the last one. It completes with Fail on any child Fail, or when the
 * next child cannot activate. IfCanActivate checks only the first child; later children are
 * checked when reached.
 */
using UnityEngine;

namespace Zalronex.Core.AI
{
	[BehTreeInfo("Sequence", "Core/Decorators", true)]
	public class SequenceBTNode : CompositeBTNode
	{
		/// <summary>
		/// Index of the running child. After the last child succeeds, it is left one past the end.
		/// </summary>
		int m_ActiveChild = -1;

		public override bool IfCanActivate()
		{
			if (!base.IfCanActivate()) { return false; }

			if (Children.Count == 0) { return false; }

			return Children[0].IfCanActivate();
		}


		public override void ActivateNode()
		{
			base.ActivateNode();
			m_ActiveChild = 0;
			Children[m_ActiveChild].ActivateNode();
		}

		public override void UpdateNode()
		{
			base.UpdateNode();
			Children[m_ActiveChild].UpdateNode();
		}

		protected override void OnChildCompleted(BehTreeNode child, ENodeStatus status)
		{
			base.OnChildCompleted(child, status);
			child.DeactivateNode();
			if (child != Children[m_ActiveChild])
			{
				Debug.LogError("Not active child completed! Active was " + m_ActiveChild + ", completed " + child);
				Complete(ENodeStatus.Fail);
				return;
			}

			if(status == ENodeStatus.Success)
			{
				// next!
				++m_ActiveChild;

				if(m_ActiveChild >= Children.Count)
				{
					Complete(ENodeStatus.Success);
				}
				else
				{
					if (Children[m_ActiveChild].IfCanActivate())
					{
						Children[m_ActiveChild].ActivateNode();
					}
					else
					{
						Complete(ENodeStatus.Fail);
					}
				}
			}
			else
			{
				Complete(ENodeStatus.Fail);
			}
		}

		public override void DeactivateNode()
		{
			base.DeactivateNode();
			// The bounds check covers -1 before the first activation and the index one past the
			// end after the last child succeeded.
			if(m_ActiveChild >= 0 && m_ActiveChild < Children.Count)
			{
				Children[m_ActiveChild].DeactivateNode();
			}
		}
	}
}
