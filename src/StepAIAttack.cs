/*
 * Works like StepAIAction but with the action fixed to Attack: the unit at LocationID attacks
 * TargetID, and then the event moves to nextStep.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.View;
using Zalronex.HexTactics.Core;


public class StepAIAttack : GameEventTutorialStep
{

    public int LocationID = -1;
    public int TargetID = -1;

    public override void AIProceed(TutorialAIPlayerController aiController)
    {
        GameRunner gameRunner = Singleton<GameRunner>.GetInstance();
        LocationView source = gameRunner.World.FindLocation(LocationID);

        BasePawn pawn = source.PawnInside;
        // The unit is identified by its index in the world's pawn list, found from the pawn at
        // LocationID.
        int myUnitID = gameRunner.Game.GameWorld._getIndexInPawnsList(pawn);


        TurnChoice myChoice = TurnChoice.GetInstance(myUnitID, TargetID, EPlayerAction.Attack);
        aiController.MakeTurnChoice(myChoice);

        //finish the event
        tutorialEvent.SetCurrentStep(nextStep);
    }
}
