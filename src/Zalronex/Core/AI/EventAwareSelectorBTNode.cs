/*
 * A selector that re-evaluates its choice whenever one of the named events is broadcast on its
 * tree. Each name is bound in NodeSpawned to a handler that marks the node dirty, and the bindings
 * are removed when the node is destroyed.
 */
using UnityEngine;

namespace Zalronex.Core.AI
{
	[BehTreeInfo("Event Aware Selector", "Core/Decorators", true)]
	public class EventAwareSelectorBTNode : SelectorBTNode
	{
		[SerializeField]
		private string[] m_Events = null;

		EventBinder m_EventBinder = null; 

		protected override void NodeSpawned()
		{
			base.NodeSpawned();

			// With an empty list no binder is created, and NodeDespawned checks for that.
			if (m_Events.Length == 0) { return; }

			m_EventBinder = new EventBinder();

			for(int i = 0;i < m_Events.Length; ++i)
			{
				Event<AIEventData> ev = m_OwnerTree.FindEvent(m_Events[i]);
				m_EventBinder.Bind<AIEventData>(ev, HandleAIEvent);
			}
		}

		private void HandleAIEvent(AIEventData data)
		{
			MarkAsDirty();
		}

		protected override void NodeDespawned()
		{
			base.NodeDespawned();

			if (m_EventBinder != null)
			{
				m_EventBinder.UnBindAll();
			}
		}
	}
}
