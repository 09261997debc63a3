/*
 * Makes the tutorial's AI spawn from the pawn on LocationID with TargetID. AIProceed finds the
 * pawn, takes its index in the game world's pawn list, and submits a Spawn TurnChoice to the
 * controller. Only then does it advance the tutorial to nextStep.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;


    public class StepAISpawn : GameEventTutorialStep
    {
        public int LocationID = -1;
        public int TargetID = -1;

        public override void AIProceed(TutorialAIPlayerController aiController)
        {
            var gameRunner = GameRunner.GetInstance();
            var locationView = gameRunner.World.FindLocation(LocationID);
            var pawn = locationView.PawnInside;
            var pawnIndex = gameRunner.Game.GameWorld._getIndexInPawnsList(pawn);
            var aiChoice = TurnChoice.GetInstance(pawnIndex, TargetID, EPlayerAction.Spawn);
            aiController.MakeTurnChoice(aiChoice);
            tutorialEvent.SetCurrentStep(nextStep);

        }
    }
