/*
 * Base class for tree nodes, defining the lifecycle the tree drives. IfCanActivate is asked before
 * ActivateNode, UpdateNode runs each frame while the node is active, and DeactivateNode ends the
 * run. A node reports its end by calling Complete, which hands the status to the parent's
 * OnChildCompleted; the parent decides what to deactivate or start next. The child-list members do
 * nothing here and are overridden by composite nodes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalronex.Core.AI
{
	public class BehTreeNode : MonoBehaviour
	{
		[HideInInspector]
		[SerializeField]
		protected BehTreeNode m_ParentNode = null;

		[HideInInspector]
		[SerializeField]
		protected AIBehTree m_OwnerTree = null;

		protected bool m_IsActive = false;

		//--

		private void Awake()
		{
			// NodeSpawned runs from Awake, so only serialized fields such as the owner tree can be
			// relied on there.
			NodeSpawned();
		}

		private void OnDestroy()
		{
			NodeDespawned();
		}

		protected virtual void NodeSpawned()
		{

		}

		protected virtual void NodeDespawned()
		{

		}

		//--

		public virtual bool IfCanActivate()
		{
			return true;
		}

		public virtual void ActivateNode()
		{
			m_IsActive = true;
		}

		public virtual void DeactivateNode()
		{
			m_IsActive = false;
		}

		public virtual void UpdateNode()
		{

		}

		//--

		protected void Complete(ENodeStatus status)
		{
			// Without a parent, the status is discarded.
			if(m_ParentNode != null)
			{
				m_ParentNode.OnChildCompleted(this, status);
			}
		}

		protected virtual void OnChildCompleted(BehTreeNode child, ENodeStatus status)
		{
		}

		//--

		// composite interface

		public virtual void AddChild(BehTreeNode child)
		{

		}

		public virtual void RemoveChild(BehTreeNode child)
		{
		}

		public virtual BehTreeNode Child { get { return null; } }

		public virtual List<BehTreeNode> Children { get { return null; } }

		//--

		public bool IsActive { get { return m_IsActive; } }

		public BehTreeNode Parent { get { return m_ParentNode; } set { m_ParentNode = value; } }

		//--

		public virtual void MarkAsDirty()
		{
			// Dirtiness propagates up to the root, so each ancestor's override, such as a
			// selector's, gets to react.
			if(Parent != null)
			{
				Parent.MarkAsDirty();
			}
		}
	}
}
