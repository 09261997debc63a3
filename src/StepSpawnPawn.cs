/*
 * Asks the player to spawn onto SpawnLocationID, which carries the tutorial indicator while the
 * step is active. TryAction allows only that location. OnAction advances to nextStep for any
 * non-null location it receives, without checking the ID again.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepSpawnPawn : GameEventTutorialStep
    {
        public int SpawnLocationID = 201;
        LocationView locationView;

        public override void Activate(GameEvent gameEvent)
        {
            base.Activate(gameEvent);
            // Looked up once on the first Activate and then reused, so Deactivate clears only a
            // view that was actually found.
            if (locationView == null)
            {
                locationView = tutorialEvent.FindLocationView(SpawnLocationID);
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

        public override bool TryAction(LocationView locationView)
        {
            if (locationView == null)
            {
                return false;
            }

            if (locationView.LocationId == SpawnLocationID)
            {
                return true;
            }

            return false;
        }

        public override void OnAction(LocationView locationView)
        {
            if (locationView == null)
            {
                return;
            }

            tutorialEvent.SetCurrentStep(nextStep);
        }
    }
