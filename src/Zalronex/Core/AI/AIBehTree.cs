/*
 * Runs a node tree for one AIAgent. The root node is activated once both a root and an owner
 * exist, updated every frame while active, and deactivated on disable or destroy. Activation can
 * come from StartTree or OnEnable, and m_IsActive stops either path from activating twice. Named
 * events live in a dictionary that nodes fill through FindEvent and agents fire through
 * BroadcastEvent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalronex.Core.AI
{
	public class AIBehTree : MonoBehaviour
	{
		[SerializeField]
		private BehTreeNode m_RootNode = null;

		[SerializeField]
		protected AIAgent m_OwnerAgent = null;

		bool m_IsActive = false;

		//--

		Dictionary<string, Event<AIEventData>> m_EventsDictionary = new Dictionary<string, Event<AIEventData>>();

		//--

		public void StartTree(AIAgent agent)
		{
			m_OwnerAgent = agent;
			Activate();
		}

		/// <summary>
		/// Re-enabling a started tree resumes it. During Instantiate this runs before StartTree, so
		/// it returns early unless an owner is already set.
		/// </summary>
		private void OnEnable()
		{
			Activate();
		}

		private void OnDisable()
		{
			Deactivate();
		}

		private void OnDestroy()
		{
			Deactivate();
		}

		//--

		public AIAgent Owner { get { return m_OwnerAgent; } }

		//--

		private void Activate()
		{
			if (m_IsActive || m_RootNode == null || m_OwnerAgent == null) { return; }
			m_IsActive = true;
			m_RootNode.ActivateNode();
		}

		private void Deactivate()
		{
			if (!m_IsActive) { return; }
			m_IsActive = false;
			m_RootNode.DeactivateNode();
		}

		//--

		private void Update()
		{
			if (m_IsActive)
			{
				m_RootNode.UpdateNode();
			}
		}

		//--

		public void BroadcastEvent(AIEventData evData)
		{
			Event<AIEventData> ev = null;
			// Names that no node has asked for are ignored.
			if (m_EventsDictionary.TryGetValue(evData.EventName, out ev))
			{
				ev.Invoke(evData);
			}
		}

		//--

		public Event<AIEventData> FindEvent(string eventName)
		{
			Event<AIEventData> ev = null;
			// The event is created on first request, so nodes can bind before anything is
			// broadcast. Later requests for the same name share that instance.
			if (!m_EventsDictionary.TryGetValue(eventName, out ev))
			{
				ev = new Event<AIEventData>();
				m_EventsDictionary[eventName] = ev;
			}
			return ev;
		}

		//--

		public BehTreeNode SelectedNode { get; set; }

		//--

		public BehTreeNode RootNode { get { return m_RootNode; } }
	}
}
