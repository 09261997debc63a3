/*
 * Asks the player to select the pawn on LocationIDPawn, which is marked with the indicator while
 * the step is active. Location changes are always allowed. TrySelected makes the decision: it
 * advances to nextStep itself before returning true, or it plays the wrong-move sound.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepSelectPawn : GameEventTutorialStep
    {
        public int LocationIDPawn = 101;
        LocationView locationView;

        public override void Activate(GameEvent gameEvent)
        {
            base.Activate(gameEvent);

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

        /// <summary>
        /// Both branches return true, so any location, including none, may become selected in this
        /// step.
        /// </summary>
        public override bool ChangeSelectedCheckOnly(LocationView locationView)
        {
            if (locationView == null)
            {
                return true;
            }

            return true;
        }

        public override bool TrySelected(Unit pawn)
        {
            var result = pawn.Location.LocationId == LocationIDPawn;
            if (result)
            {
                tutorialEvent.SetCurrentStep(nextStep);
            } else
            {
                GameRunner.PlayTutorialWrongMoveAudioClip();
            }
            return result;
        }



    }
