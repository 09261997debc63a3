/*
 * Points at the pawn on LocationIDPawn and waits for the player to select its location. Any
 * location change is allowed, but only that location advances the tutorial to nextStep. Selecting
 * a pawn as a unit is always refused with the wrong-move sound.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepHighlightPawn : GameEventTutorialStep
    {
        public int LocationIDPawn = 101;
        LocationView locationView;

        public override void Activate(GameEvent gameEvent)
        {
            base.Activate(gameEvent);

            // Cached on the first Activate, so a later change to LocationIDPawn has no effect on a
            // reused step.
            if (locationView == null)
            {
                locationView = tutorialEvent.FindLocationView(LocationIDPawn);
            }
            locationView.SetTutorialIndicator(true);
        }

        public override void Deactivate()
        {
            base.Deactivate();
            if (locationView)
            {
                locationView.SetTutorialIndicator(false);
            }
        }

        public override bool ChangeSelectedCheckOnly(LocationView locationView)
        {
            if (locationView == null)
            {
                return true;
            }

            if (locationView.LocationId == LocationIDPawn)
            {
                tutorialEvent.SetCurrentStep(nextStep);
            }

            return true;
        }

        public override bool TrySelected(Unit pawn)
        {
            GameRunner.PlayTutorialWrongMoveAudioClip();

            return false;
        }



    }
