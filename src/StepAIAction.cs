/*
 * An AI step that submits one configured action for the unit standing at LocationID, then advances
 * the event to nextStep.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.View;
using Zalronex.HexTactics.Core;


public class StepAIAction : GameEventTutorialStep
{

    public EPlayerAction ActionToProceed;
    public int LocationID = -1;
    public int TargetID = -1;

    public override void AIProceed(TutorialAIPlayerController aiController)
    {
        GameRunner gameRunner = Singleton<GameRunner>.GetInstance();
        LocationView source = gameRunner.World.FindLocation(LocationID);

        BasePawn pawn = source.PawnInside;
        // The unit id sent in the choice is the pawn's index in the world's pawn list, not its
        // location id.
        int myUnitID = gameRunner.Game.GameWorld._getIndexInPawnsList(pawn);


        // The TurnChoice comes from the shared pool, and TargetID is passed through unchanged as
        // the choice's Target.
        TurnChoice myChoice = TurnChoice.GetInstance(myUnitID, TargetID, ActionToProceed);
        aiController.MakeTurnChoice(myChoice);

        //finish the event
        tutorialEvent.SetCurrentStep(nextStep);
    }
}
