using UnityEngine;

namespace Zalronex.Core.AI
{
	[BehTreeInfo("Copy Position From Transform", "Core/Decorators", true)]
	public class CopyPositionFromTransformBTDecorator : BaseBTDecorator
	{
		[SerializeField]
		protected string m_FromBBEntryName = null;

		[SerializeField]
		protected string m_ToBBEntryName = null;

		//--

		public override bool IfCanActivate()
		{
			if (!base.IfCanActivate()) { return false; }

			// The node can run only once a Transform is stored under the source name.
			return m_OwnerTree.Owner.BlackBoard.GetEntry<Transform>(m_FromBBEntryName) != null;
		}

		//--

		public override void ActivateNode()
		{
			// IfCanActivate has checked that the entry holds a Transform.
			Transform entry = m_OwnerTree.Owner.BlackBoard.GetEntry<Transform>(m_FromBBEntryName);
            
			m_OwnerTree.Owner.BlackBoard.SetEntry(m_ToBBEntryName, entry.position);

			base.ActivateNode();
		}

	}
}
