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

			return true;
		}

		//--

		public override void ActivateNode()
		{
			// A missing entry gives null, and reading its position would then throw.
			Transform entry = m_OwnerTree.Owner.BlackBoard.GetEntry<Transform>(m_FromBBEntryName);
            
			m_OwnerTree.Owner.BlackBoard.SetEntry(m_ToBBEntryName, entry.position);

			base.ActivateNode();
		}

	}
}
