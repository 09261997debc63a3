/*
 * Second pawn-selection step, with no indicator. The tutorial advances when the pawn's location is
 * selected through ChangeSelectedCheckOnly. TrySelected only checks the pawn and plays no sound.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepSelectPawn2 : GameEventTutorialStep
    {
        public int LocationIDPawn = 101;

        public override bool ChangeSelectedCheckOnly(LocationView locationView)
        {
            if (locationView == null)
            {
                return true;
            }

            if (locationView.LocationId == LocationIDPawn)
            {
                tutorialEvent.SetCurrentStep(nextStep);
                return true;
            }
            else
            {
                // Any other location is refused, while a null one is allowed.
                return false;
            }


        }

        public override bool TrySelected(Unit pawn)
        {
            return pawn.Location.LocationId == LocationIDPawn;
        }
    }
