/*
 * Asks the player to pick the command ActionToSelect, whose button stays lit while the step is
 * active. Any other command is refused with the wrong-move sound.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepSelectAction : GameEventTutorialStep
    {
        public EPlayerAction ActionToSelect;
        
        public override void Activate(GameEvent gameEvent)
        {
            base.Activate(gameEvent);

            var playerActivationView = PlayerActivationView.GetInstance();
            playerActivationView.AddTutorialIndicator(ActionToSelect);
        }

        public override void Deactivate()
        {
            base.Deactivate();

            var playerActivationView = PlayerActivationView.GetInstance();
            playerActivationView.RemoveTutorialIndicator(ActionToSelect);
        }

        public override bool TrySelected(BasePlayerAction action)
        {
            if (action.Action != ActionToSelect)
            {
                GameRunner.PlayTutorialWrongMoveAudioClip();
                return false;
            }
            return true;
        }

        /// <summary>
        /// The action is checked again here. A different action that reaches OnSelected sends the
        /// tutorial back to prevStep instead of forward.
        /// </summary>
        public override void OnSelected(BasePlayerAction action)
        {
            if (action.Action != ActionToSelect)
            {
                tutorialEvent.SetCurrentStep(prevStep);
            }
            else
            {
                tutorialEvent.SetCurrentStep(nextStep);
            }
        }
    }
