/*
 * Runs its child m_Loops times in a row, counting completions from zero on each activation.
 */
using UnityEngine;

namespace Zalronex.Core.AI
{
	[BehTreeInfo("Loop", "Core/Decorators", true)]
	public class LoopBTDecorator : BaseBTDecorator
	{
		[SerializeField]
		private int m_Loops = 1;

		int m_ElapsedLoops = 0;

		public override void ActivateNode()
		{
			base.ActivateNode();

			m_ElapsedLoops = 0;
		}

		protected override void OnChildCompleted(BehTreeNode child, ENodeStatus status)
		{
			++m_ElapsedLoops;
			
			// Only the last pass's status is passed up, and a child that cannot restart ends the
			// loop with Fail. With m_Loops at 3, the child is restarted after its first and second
			// completions, and the third completion ends the loop.
			if(m_ElapsedLoops >= m_Loops)
			{
				base.OnChildCompleted(child, status);
			}
			else
			{
				child.DeactivateNode();

				if (child.IfCanActivate())
				{
					child.ActivateNode();
				}
				else
				{
					Complete(ENodeStatus.Fail);
				}
			}
		}
	}
}
