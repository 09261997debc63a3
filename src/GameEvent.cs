/*
 * Runs one tutorial event as a chain of step components. Activate makes firstStep current, and
 * each later handover goes through SetCurrentStep, which deactivates the old step before
 * activating the new one. The event also holds the tutorial panel state (text, two sprites, fade
 * settings) and raises one Event per change, passing itself so listeners read the new value from
 * its fields. Input hooks such as TrySelected and TryAction are no-op or always-true defaults for
 * subclasses to override. Helpers resolve a location id to its LocationView or UnitView through
 * the world generator found in this object's hierarchy.
 */
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;
using System.Collections.Generic;
using UnityEngine;

public class GameEvent : MonoBehaviour
{

    /// <summary>
    /// Filled in Start from the step components in this object's hierarchy; Activate does not read
    /// it and starts from firstStep instead.
    /// </summary>
    public List<GameEventTutorialStep> steps;
    /// <summary>
    /// The step that receives input and AI callbacks; it becomes null once the chain runs past a
    /// step whose nextStep is unset.
    /// </summary>
    public GameEventTutorialStep currentStep = null; 
    public GameEventTutorialStep firstStep = null;

    [ShowOnly]
    public bool toRemove = false;

    /// <summary>
    /// its phisical active
    /// </summary>
    [ShowOnly]
    public bool active = false;




    [HideInInspector]
    public Sprite MyTutorialInfoMiddleSprite = null;
    [HideInInspector]
    public Sprite MyTutorialInfoBottomSprite = null;

    [HideInInspector]
    public string MyTutorialText = string.Empty;

    [HideInInspector]
    public float TutorialInfoFadeDuration = -1f;
    /// <summary>
    /// The default opacity is 190/255, about 0.745; TutorialInfoFadeStart replaces it.
    /// </summary>
    [HideInInspector]
    public float TutorialInfoFadeOpacity = 190f / 255f;

    public Event<GameEvent> OnTutorialTextChanged = new Event<GameEvent>();
    public Event<GameEvent> OnTutorialInfoMiddleSpriteChanged = new Event<GameEvent>();
    public Event<GameEvent> OnTutorialInfoBottomSpriteChanged = new Event<GameEvent>();

    public Event<GameEvent> OnTutorialInfoMiddleMenuButtonShow = new Event<GameEvent>();
    public Event<GameEvent> OnTutorialInfoMiddleMenuButtonHide = new Event<GameEvent>();

    public Event<GameEvent> OnTutorialInfoBottomOkButtonShow = new Event<GameEvent>();
    public Event<GameEvent> OnTutorialInfoBottomOkButtonHide = new Event<GameEvent>();

    public Event<GameEvent> OnTutorialInfoFadeStart = new Event<GameEvent>();

    private void Start()
    {
        steps = new List<GameEventTutorialStep>(GetComponentsInChildren<GameEventTutorialStep>());
    }

    public virtual void Activate()
    {
        active = true;
        // currentStep is set before the step is activated, so a step that advances inside its own
        // Activate (as StepFocusOnLocation can) is the one that SetCurrentStep then deactivates.
        currentStep = firstStep;
        firstStep.Activate(this);
    }

    public virtual void Deactivate()
    {

    }

    /// <summary>
    /// reports its able to be removed from pool
    /// in proper time, coroutine ends normally
    /// </summary>
    protected void SetToRemove()
    {
        active = false;
        toRemove = true;
    }


    /// <summary>
    /// Switches steps in a fixed order: deactivate the old step, store the new one, then activate
    /// it. A null argument just ends the chain with no step active. Because the field is stored
    /// before Activate runs, a new step that advances again from its Activate starts a nested call
    /// that deactivates the right step.
    /// </summary>
    public void SetCurrentStep(GameEventTutorialStep newCurrentStep)
    {
        if (currentStep)
        {
            currentStep.Deactivate();
        }

        currentStep = newCurrentStep;

        if (currentStep)
        {
            currentStep.Activate(this);
        }
    }


    /// <summary>
    /// IntermediateStep returns Active Status
    /// </summary>
    /// <returns></returns>
    public bool Active
    {
        get
        {
            // True only while the event is activated and not yet marked for removal; SetToRemove
            // changes both conditions at once.
            return (active && !toRemove);
        }
    }

    public static void Asdfg(Unit unit)
    {
    }


    //GuiRef events
    /// <summary>
    /// return - is it finished
    /// true event finished, false - is not
    /// </summary>
    /// <returns></returns>
    public virtual bool TrySelected(Unit pawn)
    {
        return true;
    }

    public virtual void OnSelected(Unit pawn)
    {

    }

    public virtual void OnDeselected(Unit pawn)
    {

    }

    public virtual void OnSelected(LocationView locationView)
    {

    }

    public virtual bool TryAction(LocationView locationView)
    {
        return true;
    }

    /// <summary>
    /// logic run
    /// </summary>
    public virtual void OnRemove()
    {
    }


    public virtual void OnTutorialAOkButtonPressed()
    {
    }

    public virtual void OnTutorialAMenuButtonPressed()
    {
    }    


    // support
    protected UnitView FindUnitView(int locationID)
    {
        // Follows id to location, then to pawn, then to Unit, then to the spawned view, returning
        // null at the first missing link; a location holding a pawn that is not a Unit, such as an
        // HQ, also yields null.
        LocationView locationView = FindLocationView(locationID);
        if (locationView == null)
        {
            return null;
        }

        BasePawn pawn = locationView.PawnInside;
        if (pawn == null)
        {
            return null;
        }

        Unit unit = pawn as Unit;
        if (unit == null)
        {
            return null;
        }

        UnitView result = Singleton<PawnsFactory>.GetInstance().GetSpawnedUnit(unit);
        if (result == null)
        {
            return null;
        }

        return result;
    }

    public LocationView FindLocationView(int locationID)
    {
        // Looks for the generator on this object first and then up the parent chain; without one,
        // every lookup returns null.
        BaseWorldGenerator worldGen = GetComponent<BaseWorldGenerator>();
        if (worldGen == null)
        {
            worldGen = GetComponentInParent<BaseWorldGenerator>();
            if (worldGen == null)
            {
                return null;
            }
        }

        return worldGen.FindLocation(locationID);
    }

    public void SetTutorialText(string newTutorialText)
    {
        // The field is assigned before the event fires, so listeners that read MyTutorialText from
        // the passed event see the new text.
        MyTutorialText = newTutorialText;
        OnTutorialTextChanged.Invoke(this);
    }

    public void SetTutorialInfoMiddleSprite(Sprite newSprite)
    {
        MyTutorialInfoMiddleSprite = newSprite;
        OnTutorialInfoMiddleSpriteChanged.Invoke(this);
    }

    public void SetTutorialInfoBottomSprite(Sprite newSprite)
    {
        MyTutorialInfoBottomSprite = newSprite;
        OnTutorialInfoBottomSpriteChanged.Invoke(this);
    }

    /// <summary>
    /// No visibility state is kept here; each call only raises the matching show or hide event.
    /// </summary>
    public void TutorialInfoMiddleMenuButtonSetVisibility(bool visibility)
    {
        if (visibility)
        {
            OnTutorialInfoMiddleMenuButtonShow.Invoke(this);
        }
        else
        {
            OnTutorialInfoMiddleMenuButtonHide.Invoke(this);
        }
    }

    public void TutorialInfoBottomOkButtonSetVisibility(bool visibility)
    {
        if (visibility)
        {
            OnTutorialInfoBottomOkButtonShow.Invoke(this);
        }
        else
        {
            OnTutorialInfoBottomOkButtonHide.Invoke(this);
        }
    }

    /// <summary>
    /// Should be -1 to not fade at all, bigger to make it desapear
    /// </summary>
    public void TutorialInfoFadeStart(float fadeOpacity, float fadeDuration)
    {
        // Both values are stored before the event is invoked, so listeners read them from this
        // event.
        TutorialInfoFadeOpacity = fadeOpacity;
        TutorialInfoFadeDuration = fadeDuration;
        OnTutorialInfoFadeStart.Invoke(this);
    }
}
