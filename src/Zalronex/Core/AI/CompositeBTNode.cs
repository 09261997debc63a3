/*
 * Keeps the ordered child list for nodes that can have children. The list is created on the first
 * AddChild, and Child is the first entry, or null when the list is missing or empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalronex.Core.AI
{
	public class CompositeBTNode : BehTreeNode
	{
		[HideInInspector]
		[SerializeField]
		protected List<BehTreeNode> m_Children = null;

		//--

		public override void AddChild(BehTreeNode child)
		{
			m_Children = m_Children ?? new List<BehTreeNode>();
			m_Children.Add(child);
		}

		public override void RemoveChild(BehTreeNode child)
		{
			if (m_Children == null) { return; }
			m_Children.Remove(child);
		}

		//--

		public override BehTreeNode Child
		{
			get
			{
				if(m_Children == null || m_Children.Count == 0) { return null; }
				return m_Children[0];
			}
		}


		//--

		public override List<BehTreeNode> Children { get { return m_Children; } }
	}
}
