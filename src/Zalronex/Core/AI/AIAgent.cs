/*
 * Owns one behaviour tree and a BlackBoard for a single agent. On Start it clones the tree prefab
 * under its own transform and starts it with itself as owner, and SendAIEvent forwards events into
 * that tree.
 */
using UnityEngine;

namespace Zalronex.Core.AI
{
	public class AIAgent : MonoBehaviour
	{
		[SerializeField]
		private AIBehTree m_UsedBehTreePrefab = null;

		private AIBehTree m_TreeInstance = null;

		//--

		BlackBoard m_BlackBoard = new BlackBoard();

		//--

		private void Start()
		{
			m_TreeInstance = Instantiate(m_UsedBehTreePrefab, transform);
			m_TreeInstance.StartTree(this);
		}

		//--

		public BlackBoard BlackBoard { get { return m_BlackBoard; } }

		//--

		public void SendAIEvent(AIEventData evData)
		{
			// Events sent before Start has created the tree instance are dropped.
			if (m_TreeInstance != null)
			{
				m_TreeInstance.BroadcastEvent(evData);
			}
		}
	}
}
