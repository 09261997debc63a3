using Cubic.Core;

namespace Zalronex.Core.AI
{
	/// <summary>
	/// Acts as a mutex across agents: only one holder of a given global flag can be active at a
	/// time.
	/// </summary>
	[BehTreeInfo("Bool BB Lock", "Core/Decorators/Global Black Board", true)]
	public class BoolBBLockBTDecorator : BaseBTDecorator
	{
		[UnityEngine.SerializeField]
		private string m_BBEntryName = null;

		public override bool IfCanActivate()
		{
			// A missing entry reads as false, which means unlocked.
			bool entry = GlobalBlackBoard.GetInstance().GetEntry<bool>(m_BBEntryName);
			return !entry && base.IfCanActivate();
		}

		public override void ActivateNode()
		{
			base.ActivateNode();
			GlobalBlackBoard.GetInstance().SetEntry(m_BBEntryName, true);
		}

		public override void DeactivateNode()
		{
			// Only an active node holds the lock; deactivating an inactive one leaves the flag to
			// whichever agent holds it now.
			bool wasActive = m_IsActive;
			base.DeactivateNode();
			GlobalBlackBoard bb = GlobalBlackBoard.GetInstance();
			// The instance is checked here because deactivation can run during teardown.
			if (bb != null && wasActive)
			{
				bb.SetEntry(m_BBEntryName, false);
			}
		}
	}
}
