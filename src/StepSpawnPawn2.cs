/*
 * Second spawn step with the same rules as StepSpawnPawn. The indicator marks SpawnLocationID,
 * only that location passes TryAction, and OnAction moves to nextStep for any non-null location.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

public class StepSpawnPawn2 : GameEventTutorialStep
{
    public int SpawnLocationID = 201;
    LocationView locationView;

    public override void Activate(GameEvent gameEvent)
    {
        base.Activate(gameEvent);

        if (locationView == null)
        {
            locationView = tutorialEvent.FindLocationView(SpawnLocationID);
        }
        locationView.SetTutorialIndicator(true);
    }

    public override void Deactivate()
    {
        base.Deactivate();

        if (locationView)
        {
            locationView.SetTutorialIndicator(false);
        }
    }

    /// <summary>
    /// A null view or any other ID gives false; only SpawnLocationID gives true.
    /// </summary>
    public override bool TryAction(LocationView locationView)
    {
        if (locationView == null)
        {
            return false;
        }

        if (locationView.LocationId == SpawnLocationID)
        {
            return true;
        }

        return false;
    }

    public override void OnAction(LocationView locationView)
    {
        if (locationView == null)
        {
            return;
        }

        tutorialEvent.SetCurrentStep(nextStep);
    }
}
