/*
 * Modal information step that points at the opponent's crystal location. The indicator is switched
 * on in OnActivateControllerAfterClearChoice, not in Activate. The location view is looked up once
 * and cached, and Deactivate switches the indicator off only if that lookup has happened.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepGameGoalShowInfo : StepShowInfoModal
    {
        public float ShowInfoDuration = 2.0f;
        public int OpponentsCrystalLocationID = -1;
        LocationView OpponentsCrystalLocationView;

        public override void Activate(GameEvent gameEvent)
        {
            base.Activate(gameEvent);
        }

        public override void Deactivate()
        {
            base.Deactivate();

            if (OpponentsCrystalLocationView)
            {
                OpponentsCrystalLocationView.SetTutorialIndicator(false);
            }
        }

        /// <summary>
        /// Overridden without calling base, so the base reaction to this call does not run during
        /// this step.
        /// </summary>
        public override void OnActivateController(UnityPlayerControllerImpl playerController)
        {
        }

        public override void OnActivateControllerAfterClearChoice(UnityPlayerControllerImpl playerController)
        {
            if (OpponentsCrystalLocationView == null)
            {
                OpponentsCrystalLocationView = tutorialEvent.FindLocationView(OpponentsCrystalLocationID);
            }

            OpponentsCrystalLocationView.SetTutorialIndicator(true);
        }
    }
