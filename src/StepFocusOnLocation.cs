/*
 * A step that selects LocationID on behalf of player controller 0 and then advances the event at
 * once. If that controller is inactive when the step activates, the step stays current and repeats
 * the selection from OnActivateController or OnActivateControllerAfterClearChoice when a
 * controller becomes active. A negative LocationID disables all three paths, so the step does not
 * advance through any of them.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.View;
using Zalronex.HexTactics.Core;

public class StepFocusOnLocation : GameEventTutorialStep
{

    public int LocationID = -1;
    public bool ForcePlayerControllerActive = false;

    public override void Activate(GameEvent gameEvent)
    {
        base.Activate(gameEvent);
        if (LocationID >= 0)
        {

            LocationView targetLocation = tutorialEvent.FindLocationView(LocationID);

            UnityPlayersController playerController = Singleton<UnityPlayersController>.GetInstance();
            UnityPlayerControllerImpl controller = playerController.__GetUnityPlayerControllerImpl(0);

           
            
            // Returning here keeps this step current, so a controller activation hook can finish
            // it later.
            if (!controller.IsActive())
            {
                return;
            }
            
            
            controller.LocationSelected(targetLocation, false);
            targetLocation.SetSelected(true);

            // Besides marking the location, this moves the controller's selector so that it
            // matches the selection; the activation hooks skip this part.
            if (Singleton<GameRunner>.GetInstance()  && controller)
            {
                controller.LocationSelector.ChangeSelection(targetLocation);
            }


            // Advancing from inside Activate works because GameEvent stores the current step
            // before it calls Activate.
            tutorialEvent.SetCurrentStep(nextStep);
        }
    }

    public override void OnActivateController(UnityPlayerControllerImpl playerController)
    {
        if (LocationID >= 0)
        {

            LocationView targetLocation = tutorialEvent.FindLocationView(LocationID);

            if (!playerController.IsActive())
            {
                return;
            }

            playerController.LocationSelected(targetLocation, false);
            targetLocation.SetSelected(true);

            tutorialEvent.SetCurrentStep(nextStep);

        }
    }

    public override void OnActivateControllerAfterClearChoice(UnityPlayerControllerImpl playerController)
    {
        if (LocationID >= 0)
        {

            LocationView targetLocation = tutorialEvent.FindLocationView(LocationID);

            if (!playerController.IsActive())
            {
                return;
            }

            playerController.LocationSelected(targetLocation, false);
            targetLocation.SetSelected(true);

            tutorialEvent.SetCurrentStep(nextStep);

        }
    }
}
