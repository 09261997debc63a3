/*
 * Base behaviour for one tutorial step, linked to the next through nextStep and driven by the
 * GameEvent that activates it. On activation it pushes its sprites to the event, hides both prompt
 * buttons, optionally starts a timer that later reveals them and arms WaitForAUserInput, and
 * resets the UI highlights to its own list. Once the step is armed, an Accept press advances the
 * owning event to nextStep, but only while this step is current. The remaining virtual hooks
 * return permissive defaults (true, or do nothing) that subclasses override to restrict or react
 * to player and AI input.
 */
using Zalronex.HexTactics.View;
using Zalronex.Core;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zalronex.HexTactics.Core;
using UnityEngine.EventSystems;

public class GameEventTutorialStep : MonoBehaviour
{

    public GameEventTutorialStep nextStep;
    public GameEventTutorialStep prevStep;

    /// <summary>
    /// Passed to PlayerActivationView as the UI objects to highlight while this step is active.
    /// </summary>
    [SerializeField] public string[] m_HighlightUIObjectsNames = null;
    public Sprite centerInfoSprite;
    public Sprite bottomInfoSprite;

    /// <summary>
    /// tutorialEvent is set in Activate; Deactivate and the other handlers assume Activate has run.
    /// </summary>
    protected Coroutine waitAndShowPressA = null;
    protected GameEvent tutorialEvent;

    /// <summary>
    /// Delay in seconds before the menu button appears; zero or below keeps it hidden. When both
    /// delays are positive, the menu delay is used for both buttons, so values of 2 and 5 reveal
    /// both buttons after 2 seconds.
    /// </summary>
    public float ShowAMenuButton = -1f;
    public float ShowAOkButton = -1f;

    /// <summary>
    /// var, indication, that event system awaits user finishing with this step
    /// default:      -1 info not yet to be displayed
    /// waiting for the end of message. In this state all new steps should be added to the buffer
    /// 0             awiting okButton is switched on
    /// 1             user has opportunity to request next step, buffer was moved to the steps
    /// </summary>
    [ShowOnly]
    public int WaitForAUserInput = -1;
    /// <summary>
    /// The wait that StepActionSuccess uses before it advances on its own.
    /// </summary>
    protected float CommonShortMessageDuration = 4f;


    public virtual void Activate(GameEvent gameEvent)
    {
        tutorialEvent = gameEvent;
     
        // Sprites are only pushed when set. After a SetCurrentStep switch, the previous step's
        // Deactivate has already cleared both slots, so an unset sprite leaves that slot empty.
        if (centerInfoSprite != null)
        {
            tutorialEvent.SetTutorialInfoMiddleSprite(centerInfoSprite);
           
        }

        if (bottomInfoSprite != null)
        {
            tutorialEvent.SetTutorialInfoBottomSprite(bottomInfoSprite);
        }


        // Both buttons start hidden; WaitAndShowPressA reveals them after the delay.
        tutorialEvent.TutorialInfoMiddleMenuButtonSetVisibility(false);
        tutorialEvent.TutorialInfoBottomOkButtonSetVisibility(false);

        if (ShowAMenuButton > 0 || ShowAOkButton > 0)
        {
            WaitForAUserInput = 0;
            waitAndShowPressA = StartCoroutine(WaitAndShowPressA());
        }

        // Old highlights are released before this step's list is set and applied, so highlights do
        // not carry over between steps.
        Singleton<PlayerActivationView>.GetInstance().ReleaseAllColorOverrides();
        Singleton<PlayerActivationView>.GetInstance().SetColorOverrides(m_HighlightUIObjectsNames);
        Singleton<PlayerActivationView>.GetInstance().HighlightColorOverrides();
    }

    public virtual void Deactivate()
    {
        tutorialEvent.SetTutorialInfoMiddleSprite(null);
        tutorialEvent.SetTutorialInfoBottomSprite(null);
        Singleton<PlayerActivationView>.GetInstance().ReleaseAllColorOverrides();
    }


    public virtual void OnSubmitButtonUp()
    {
        // Every step component polls input in Update, so these checks let only the current step of
        // the runner's current event react.
        if (Singleton<GameRunner>.GetInstance() == null)
        {
            return;
        }

        if (Singleton<GameRunner>.GetInstance().currentGameEvent == null)
        {
            return;
        }

        if (Singleton<GameRunner>.GetInstance().currentGameEvent.currentStep == this)
        {

            // Advancing needs the button delay to have elapsed (state 1); a step with no button
            // stays at -1 and ignores the press.
            if (WaitForAUserInput == 1)
            {

                tutorialEvent.SetCurrentStep(nextStep);
            }
        }
    }

    private void Update()
    {
        // The Accept button of either player counts.
        if (Input.GetButtonUp("Accept_p0") || Input.GetButtonUp("Accept_p1"))
        {
            OnSubmitButtonUp();
        }
    }

    IEnumerator WaitAndShowPressA()
    {
        
        float waitDuration = -1f;
        if (ShowAMenuButton > 0)
        {
            waitDuration = ShowAMenuButton;
        }
        else if (ShowAOkButton > 0)
        {
            waitDuration = ShowAOkButton;
        }

        yield return new WaitForSeconds(waitDuration);

        // Each button is shown only if its own delay is positive, even though the wait used the
        // first positive delay.
        tutorialEvent.TutorialInfoMiddleMenuButtonSetVisibility(ShowAMenuButton > 0);
        tutorialEvent.TutorialInfoBottomOkButtonSetVisibility(ShowAOkButton > 0);

        waitAndShowPressA = null;
        // From here on, an Accept press in OnSubmitButtonUp advances to nextStep.
        WaitForAUserInput = 1;

        yield return null;
    }



    public virtual bool ChangeSelectedCheckOnly(LocationView locationView)
    {
        return true;
    }

    public virtual bool TrySelected(Unit pawn)
    {
        return true;
    }

    public virtual bool TrySelected(BasePlayerAction action)
    {
        return true;
    }

    public virtual void OnSelected(BasePlayerAction action)
    {

    }

    /// <summary>
    /// Passing is refused by default, and subclasses can allow it.
    /// </summary>
    public virtual bool TryToPass()
    {
        return false;
    }

    public virtual void OnPass()
    {
      
    }

    public virtual void OnActivateNextTurn()
    {

    }


    public virtual bool TryAction(LocationView locationView)
    {
        return true;
    }

    public virtual void OnAction(LocationView locationView)
    {

    }

    public virtual void OnSelected(LocationView locationView)
    {

    }

    /// <summary>
    /// control is passed to AI Tutorial event. Here event type specific action needs to be provided.
    /// </summary>
    /// <param name="aiController"></param>
    public virtual void AIProceed(TutorialAIPlayerController aiController)
    {

    }

    public virtual void OnActivateController(UnityPlayerControllerImpl playerController)
    {
    }

    public virtual void OnActivateControllerAfterClearChoice(UnityPlayerControllerImpl playerController)
    {
    }

    public virtual bool IsMouseBlocked()
    {
        return false;
    }

}
