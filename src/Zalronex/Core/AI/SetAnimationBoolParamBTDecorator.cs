/*
 * Sets a bool Animator parameter to true while the subtree is active. Unless m_KeepValueWhenLeave
 * is set, the parameter goes back to false on deactivation. IfCanActivate looks up the agent's
 * AnimationController and caches it, so activation depends on that check having run first.
 */
using Cubic.Core;

namespace Zalronex.Core.AI
{
	[BehTreeInfo("Set Animation Bool Param", "Core/Animation/Decorators", true)]
	public class SetAnimationBoolParamBTDecorator : BaseBTDecorator
	{
		[UnityEngine.SerializeField]
		private string m_ParamBame = null;

		[UnityEngine.SerializeField]
		private bool m_KeepValueWhenLeave = false;

		AnimationController m_AnimationController = null;

		public override bool IfCanActivate()
		{
			if (!base.IfCanActivate()) { return false; }

			m_AnimationController = m_OwnerTree.Owner.GetComponent<AnimationController>();
			return m_AnimationController != null && m_AnimationController.Animator != null;
		}

		public override void ActivateNode()
		{
			base.ActivateNode();
			m_AnimationController.Animator.SetBool(m_ParamBame, true);
		}

		public override void DeactivateNode()
		{
			base.DeactivateNode();
			if(!m_KeepValueWhenLeave)
			{
				m_AnimationController.Animator.SetBool(m_ParamBame, false);
			}
		}
	}
}
