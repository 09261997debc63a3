/*
 * Limits how long the child may run. Once the countdown set on activation reaches zero, the node
 * completes with m_StatusOnTimeout instead of updating the child.
 */
using UnityEngine;

namespace Zalronex.Core.AI
{
	[BehTreeInfo("Time Out", "Core/Decorators", true)]
	public class TimeOutBTDecorator : BaseBTDecorator
	{
		[SerializeField]
		private float m_TimeOut = 1.0f;

		[SerializeField]
		private ENodeStatus m_StatusOnTimeout = ENodeStatus.Fail;

		[SerializeField]
		[Range(0.0f, 1.0f)]
		float m_TimeRandomization = 0.0f;

		//--

		float m_TimeToTimeOut = 0.0f;

		//--

		public override void ActivateNode()
		{
			m_TimeToTimeOut = m_TimeOut;

			// randomize!
			if(m_TimeRandomization > 0.0f)
			{
				// The randomization is a fraction of the base time: with 2 seconds and 0.25, the
				// limit falls between 1.5 and 2.5 seconds.
				float var = m_TimeOut * m_TimeRandomization;
				m_TimeToTimeOut += Random.Range(-var, var);
			}

			base.ActivateNode();
		}

		public override void UpdateNode()
		{
			m_TimeToTimeOut -= Time.deltaTime;
			if(m_TimeToTimeOut <= 0.0f)
			{
				Complete(m_StatusOnTimeout);
			}
			else
			{
				base.UpdateNode();
			}
		}
	}
}
