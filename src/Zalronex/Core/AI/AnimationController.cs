/*
 * Holds the Animator reference that the animation decorator nodes fetch from the agent's
 * GameObject.
 */
using UnityEngine;

namespace Zalronex.Core.AI
{
	public class AnimationController : MonoBehaviour
	{
		[SerializeField]
		private Animator m_Animator = null;

		public Animator Animator { get { return m_Animator; } }
	}
}
