/*
 * Modal step that puts the tutorial indicator on each crystal location in CrystalsLocationID while
 * the step is active. Deactivate looks the views up again instead of caching them.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepHighlightEnergy : StepShowInfoModal
    {
        public int[] CrystalsLocationID;

        public override void Activate(GameEvent gameEvent)
        {
            base.Activate(gameEvent);

            // An empty array marks nothing. The array must be assigned, because foreach over null
            // throws.
            foreach (int crystalLocationID in CrystalsLocationID)
            {
                var crystalLocationView = tutorialEvent.FindLocationView(crystalLocationID);
                crystalLocationView.SetTutorialIndicator(true);
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();

            foreach (int crystalLocationID in CrystalsLocationID)
            {
                var crystalLocationView = tutorialEvent.FindLocationView(crystalLocationID);
                crystalLocationView.SetTutorialIndicator(false);
            }
        }
    }
