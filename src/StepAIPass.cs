/*
 * An AI step that passes the turn and makes nextEvent the runner's current event, instead of
 * advancing within this event.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalronex.HexTactics.View;
using Zalronex.HexTactics.Core;
using Zalronex.Core;

/// <summary>
/// pass event for next AI
/// </summary>
public class StepAIPass : GameEventTutorialStep
{
    public GameEvent nextEvent;


    public override void AIProceed(TutorialAIPlayerController aiController)
    {
        aiController.TurnPass();

        GameRunner gameRunner = Singleton<GameRunner>.GetInstance();
        gameRunner.SetCurrent(nextEvent);
    }
}
