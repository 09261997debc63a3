/*
 * Unity view component that keeps a reference to the BasePawn it shows, which subclasses can
 * extend through SetupForPawn.
 */
using Zalronex.HexTactics.Core;
using UnityEngine;


namespace Zalronex.HexTactics.View
{
	public class BasePawnView : MonoBehaviour
    {
		public BasePawn Pawn { get; private set; }

		public BasePawnView()
		{
		}

        public virtual void SetupForPawn(BasePawn pawn)
        {
            Pawn = pawn;
        }
	}
}
