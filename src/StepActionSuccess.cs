/*
 * A modal info step that advances to the next step on its own after a short fixed wait, but only
 * when no button prompt was armed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using Zalronex.HexTactics.View;
using Zalronex.HexTactics.Core;
using Zalronex.Core;

/// <summary>
/// Show the info, then move on to the next step
/// </summary>
public class StepActionSuccess : StepShowInfoModal
{
    public float ShowInfoDuration = 2f;


    Coroutine showInfo;

    public override void Activate(GameEvent gameEvent)
    {
        base.Activate(gameEvent);

        // A value that is still negative means base activation started no button wait, so the step
        // times out after CommonShortMessageDuration, 4 seconds, instead.
        if (WaitForAUserInput < 0)
        {   
            showInfo = StartCoroutine(ShowInfo());
        }
    }

    IEnumerator ShowInfo()
    {
        yield return new WaitForSeconds(CommonShortMessageDuration);

        showInfo = null;

        tutorialEvent.SetCurrentStep(nextStep);

        yield return null;
    }
}
