/*
 * Makes the tutorial's AI level up the pawn on LocationID with TargetID. AIProceed looks up the
 * pawn, converts it to its index in the game world's pawn list, and hands a LevelUp TurnChoice to
 * the controller. Only after that does it set the tutorial to nextStep.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepAILevelUp : GameEventTutorialStep
    {
        public int LocationID = -1;
        public int TargetID = -1;

        public override void AIProceed(TutorialAIPlayerController aiController)
        {
            var gameRunner = GameRunner.GetInstance();
            var locationView = gameRunner.World.FindLocation(LocationID);
            var pawn = locationView.PawnInside;
            var pawnIndex = gameRunner.Game.GameWorld._getIndexInPawnsList(pawn);
            var aiChoice = TurnChoice.GetInstance(pawnIndex, TargetID, EPlayerAction.LevelUp);
            aiController.MakeTurnChoice(aiChoice);
            tutorialEvent.SetCurrentStep(nextStep);
        }
    }
