/*
 * Modal step that lets only a turn pass through. TryToPass returns true here, and OnPass runs the
 * base handling before moving to nextStep.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepPressNextTurn : StepShowInfoModal
    {

        public override void Activate(GameEvent gameEvent)
        {
            base.Activate(gameEvent);
        }

        public override void OnPass()
        {
            
            base.OnPass();
            tutorialEvent.SetCurrentStep(nextStep);
        }

        public override bool TryToPass()
        {
            return true;
        }
    }
