/*
 * Fires an Animator trigger each time the node activates. The AnimationController is looked up on
 * the agent at the first activation and cached afterwards.
 */
using Cubic.Core;

namespace Zalronex.Core.AI
{
	[BehTreeInfo("Set Animation Trigger Param", "Core/Animation/Decorators", true)]
	public class SetAnimationTriggerParamBTDecorator : BaseBTDecorator
	{
		[UnityEngine.SerializeField]
		private string m_ParamName = null;

		AnimationController m_AnimationController = null;

		public override void ActivateNode()
		{
			if(m_AnimationController == null)
			{
				m_AnimationController = m_OwnerTree.Owner.GetComponent<AnimationController>();
			}
			m_AnimationController.Animator.SetTrigger(m_ParamName);
			base.ActivateNode();
		}
	}
}
