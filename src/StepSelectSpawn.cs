/*
 * Lets only the Spawn command be picked and refuses every other command silently. OnSelected moves
 * to nextStep on Spawn, and any other action reaching it sends the tutorial back to prevStep.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.View;
using Zalronex.HexTactics.Core;

    public class StepSelectSpawn : GameEventTutorialStep
    {
        public Sprite infoSprite;

        public override bool TrySelected(Zalronex.HexTactics.Core.BasePlayerAction action)
        {
            if (action.Action != EPlayerAction.Spawn)
            {
                return false;
            }
            return true;
        }

        public override void OnSelected(Zalronex.HexTactics.Core.BasePlayerAction action)
        {
            if (action.Action != EPlayerAction.Spawn)
            {
                tutorialEvent.SetCurrentStep(prevStep);
            }
            else
            {
                tutorialEvent.SetCurrentStep(nextStep);
            }
        }
    }
