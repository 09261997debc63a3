/*
 * An action that completes with Success on the first update after m_Timeout seconds of game time
 * have passed since activation.
 */
using UnityEngine;

namespace Zalronex.Core.AI
{
	[BehTreeInfo("Wait", "Core/Actions", false)]
	public class WaitBTNode : BehTreeNode
	{
		[SerializeField]
		private float m_Timeout = 0.0f;

		float m_LeaveTime = 0.0f;

		public override void ActivateNode()
		{
			m_LeaveTime = Time.time + m_Timeout;
			base.ActivateNode();
		}

		public override void UpdateNode()
		{
			base.UpdateNode();
			if(m_LeaveTime < Time.time)
			{
				Complete(ENodeStatus.Success);
			}
		}
	}
}
