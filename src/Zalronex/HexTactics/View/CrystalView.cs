/*
 * Pawn view for crystals that adds nothing to BasePawnView's pawn binding.
 */
using UnityEngine;

namespace Zalronex.HexTactics.View
{
	public class CrystalView : BasePawnView
    {
		public CrystalView()
		{
		}
	}
}
