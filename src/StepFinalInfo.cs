/*
 * Closing tutorial info step. Activation clears the middle sprite, and after
 * CommonShortMessageDuration seconds one coroutine shows centerInfoSprite while another has
 * started a fade one second earlier. A submit press returns to the menu only if the game runner
 * exists, this is its current step and WaitForAUserInput is 1.
 */
using UnityEngine;
using System.Collections;
using Zalronex.HexTactics.View;
using Zalronex.Core;
using Zalronex.Tutorial;

public class StepFinalInfo : StepShowInfoModal {

	Coroutine showInfo;

    public float ShowInfoDuration = 3.0f;

    public override void Activate(GameEvent gameEvent)
    {
		base.Activate(gameEvent);
		tutorialEvent.SetTutorialInfoMiddleSprite(null);
		showInfo = StartCoroutine(ShowInfo());
		StartCoroutine(WaitAndFade());
	}	

	public override void OnSubmitButtonUp()
    {
        if (Singleton<GameRunner>.GetInstance() == null)
        {
            return;
        }

        if (Singleton<GameRunner>.GetInstance().currentGameEvent.currentStep == this &&
            WaitForAUserInput == 1)
        {
            Singleton<GlobalGameController>.GetInstance().BackToMenuFromGame();
        }
    }

	IEnumerator ShowInfo()
	{
		yield return new WaitForSeconds(CommonShortMessageDuration);
		showInfo = null;
		tutorialEvent.SetTutorialInfoMiddleSprite(centerInfoSprite);
		yield return null;
	}

	IEnumerator WaitAndFade()
	{
		// The fade starts a second before the sprite appears: with a 3 s duration it begins at 2
		// s.
		yield return new WaitForSeconds(CommonShortMessageDuration-1.0f);
		tutorialEvent.TutorialInfoFadeStart(0.745098043f, 1f);
		yield return null;
	}
}
