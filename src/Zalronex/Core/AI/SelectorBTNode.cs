/*
 * Runs one child at a time, preferring the lowest-index child that can activate. The choice is
 * made on activation, and again on the next update after MarkAsDirty or after activation found no
 * candidate. At that point the node switches to a better earlier child, keeps the current one, or
 * fails if none qualify. The active child's completion status is passed straight up.
 */
using Zalronex.Core;
using UnityEngine;

namespace Zalronex.Core.AI
{
	[BehTreeInfo("Selector", "Core/Decorators", true)]
	public class SelectorBTNode : CompositeBTNode
	{
		/// <summary>
		/// Index into Children of the running child, or -1 when none is running.
		/// </summary>
		protected int m_ActiveChild = -1;

		bool m_NeedsReevaluation = false;

		//--

		public override bool IfCanActivate()
		{
			if (!base.IfCanActivate()) { return false; }

			if (Children.Count == 0) { return false; }

			return true;
		}

		public override void ActivateNode()
		{
			base.ActivateNode();

			// This is reset before searching so that FindChildToActivate scans every child from
			// the start instead of stopping at a previous pick.
			m_ActiveChild = -1;
			m_ActiveChild = FindChildToActivate();

			if(m_ActiveChild == -1)
			{
				// With no candidate, the node stays active but idle. The next update's Reevaluate
				// then completes it with Fail unless a child has become eligible.
				m_NeedsReevaluation = true;
			}
			else
			{
				Children[m_ActiveChild].ActivateNode();
			}
		}

		private void Reevaluate()
		{
			int newActiveChild = FindChildToActivate();

			if (newActiveChild == -1)
			{
				if (m_ActiveChild >= 0)
				{
					Children[m_ActiveChild].DeactivateNode();
				}
				Complete(ENodeStatus.Fail);
			}
			else if (newActiveChild != m_ActiveChild)
			{
				if(m_ActiveChild >= 0)
				{
					Children[m_ActiveChild].DeactivateNode();
				}
				m_ActiveChild = newActiveChild;
				Children[m_ActiveChild].ActivateNode();
			}
		}

		protected virtual int FindChildToActivate()
		{
			// Children before the current one are scanned first. A value of -1 is mapped to
			// int.MaxValue, so a node with no current child scans the whole list.
			int startIdx = m_ActiveChild; if (startIdx == -1) { startIdx = int.MaxValue; }
			
			int i = 0;
			for(;i < Children.Count && i < startIdx; ++i)
			{
				// find someone better
				if (Children[i].IfCanActivate()) { return i; }
			}

			// This is reached only when every earlier child refused. The current child is kept if
			// it can still activate; otherwise later children are tried. For example, with 3
			// children and current 1, the order checked is 0, then 1, then 2.
			if(i == m_ActiveChild)
			{
				if (Children[m_ActiveChild].IfCanActivate()) { return m_ActiveChild; }

				i = m_ActiveChild + 1;
				for (; i < Children.Count; ++i)
				{
					if (Children[i].IfCanActivate()) { return i; }
				}
			}

			return -1; // no!
		}


		public override void UpdateNode()
		{
			base.UpdateNode();
			// Several MarkAsDirty calls before an update collapse into one reevaluation.
			if (m_NeedsReevaluation) { m_NeedsReevaluation = false; Reevaluate(); }
			if(m_ActiveChild >= 0) { Children[m_ActiveChild].UpdateNode(); }
		}

		protected override void OnChildCompleted(BehTreeNode child, ENodeStatus status)
		{
			base.OnChildCompleted(child, status);
			child.DeactivateNode();
			// A mismatch reports Fail alone; otherwise the active child's status is passed up.
			if(child != Children[m_ActiveChild])
			{
				Debug.LogError("Not active child completed! Active was " + m_ActiveChild + ", completed " + child);
				Complete(ENodeStatus.Fail);
				return;
			}

			Complete(status);
		}

		public override void DeactivateNode()
		{
			base.DeactivateNode();
			// The bounds check covers -1 and a list shortened since the child was picked.
			if (m_ActiveChild >= 0 && m_ActiveChild < Children.Count)
			{
				Children[m_ActiveChild].DeactivateNode();
			}
			m_ActiveChild = -1;
		}

		[ContextMenu("Mark As Dirty")]
		public override void MarkAsDirty()
		{
			base.MarkAsDirty();

			m_NeedsReevaluation = true; // this is special for selector!
		}
	}
}
