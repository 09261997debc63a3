/*
 * Restarts its child after completion according to m_WhenRepeat: on any status, only on Fail, or
 * only on Success. Otherwise the status is passed up, so with Always the decorator never completes
 * from its child.
 */
using Zalronex.Core;
using UnityEngine;

namespace Zalronex.Core.AI
{
	[BehTreeInfo("Repeat", "Core/Decorators", true)]
	public class RepeatBTDecorator : BaseBTDecorator
	{
		public enum ERepeat
		{
			Always,
			OnFaiulure,
			OnSuccess
		}

		[SerializeField]
		private ERepeat m_WhenRepeat = ERepeat.Always;

		protected override void OnChildCompleted(BehTreeNode child, ENodeStatus status)
		{
			if(m_WhenRepeat == ERepeat.Always)
			{
				ReactivateChild();
			}
			else if(m_WhenRepeat == ERepeat.OnFaiulure && status == ENodeStatus.Fail)
			{
				ReactivateChild();
			}
			else if (m_WhenRepeat == ERepeat.OnSuccess && status == ENodeStatus.Success)
			{
				ReactivateChild();
			}
			else
			{
				base.OnChildCompleted(child, status);
			}
		}

		/// <summary>
		/// The restart skips IfCanActivate, so the child runs again even if its conditions no
		/// longer hold.
		/// </summary>
		private void ReactivateChild()
		{
			Child.DeactivateNode();
			Child.ActivateNode();
		}
	}
}
