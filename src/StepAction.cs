/*
 * A step that waits for the player to act on one specific location. It marks that location with a
 * tutorial indicator, rejects actions elsewhere with an error sound, blocks selecting player
 * actions, and advances once the action lands. While the cursor or selection is on the target, the
 * bottom info sprite switches to SpriteCursorOnLocationSprite, and it goes back to
 * bottomInfoSprite elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalronex.Core;
using Zalronex.HexTactics.View;
using Zalronex.HexTactics.Core;


public class StepAction : GameEventTutorialStep
{
    /// <summary>
    /// where player should select correct action
    /// </summary>
    public int ActionLocationID = 201;

    public Sprite SpriteCursorOnLocationSprite = null;

    /// <summary>
    /// Looked up on first activation and reused if the step is activated again.
    /// </summary>
    LocationView locationView;

    public override void Activate(GameEvent gameEvent)
    {
        base.Activate(gameEvent);
        if (locationView == null)
        {
            locationView = tutorialEvent.FindLocationView(ActionLocationID);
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
    /// The parameter hides the cached field. Only a non-null location whose id equals
    /// ActionLocationID is accepted, and only a wrong non-null location plays the wrong-move clip.
    /// </summary>
    public override bool TryAction(LocationView locationView)
    {
        if (locationView == null)
        {
            return false;
        }


        if (locationView.LocationId == ActionLocationID)
        {
            return true;
        }
        GameRunner.PlayTutorialWrongMoveAudioClip();
        return false;
    }

    public override void OnAction(LocationView locationView)
    {
        if (locationView == null)
        {
            return;
        }

        // Any non-null location advances here, so this relies on TryAction having rejected the
        // other locations first.
        tutorialEvent.SetCurrentStep(nextStep);

    }

    public override bool ChangeSelectedCheckOnly(LocationView locationView)
    {
        if (locationView == null)
        {
            return true;
        }

        // When the cursor sprite is unset, hovering the target leaves the current bottom sprite
        // unchanged.
        if (locationView.LocationId == ActionLocationID)
        {
            //Action switching highliting
            if (SpriteCursorOnLocationSprite != null)
            {
               tutorialEvent.SetTutorialInfoBottomSprite(SpriteCursorOnLocationSprite);
            }
        }
        else
        {
            //Disable action highlighting
            tutorialEvent.SetTutorialInfoBottomSprite(bottomInfoSprite);
        }

        // Only the hint is updated; the selection change itself is always allowed.
        return true;
    }

    public override void OnSelected(LocationView locationView)
    {
        if (locationView.LocationId == ActionLocationID) // selecting only the correct locationView
        {
            //Action switching highliting
            if (SpriteCursorOnLocationSprite != null)
            {
                tutorialEvent.SetTutorialInfoBottomSprite(SpriteCursorOnLocationSprite);
            }
        }
        else
        {
            //Disable action highlighting
            tutorialEvent.SetTutorialInfoBottomSprite(bottomInfoSprite);
        }
    }

    public override bool TrySelected(BasePlayerAction action)
    {
        // Selecting any player action is refused while this step is current.
        return false;
    }
}
