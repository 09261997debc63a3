/*
 * Timed step. The coroutine started in Activate waits CommonShortMessageDuration seconds and then
 * sets the tutorial to nextStep, and input handling is left to the base class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepSpawnSuccess : GameEventTutorialStep
    {
        public float ShowInfoDuration = 2.0f;

        Coroutine showInfo;

        public override void Activate(GameEvent gameEvent)
        {
            base.Activate(gameEvent);
            showInfo = StartCoroutine(ShowInfo());
        }

        IEnumerator ShowInfo()
        {
            yield return new WaitForSeconds(CommonShortMessageDuration);
            showInfo = null;
            tutorialEvent.SetCurrentStep(nextStep);
            yield return null;
        }
    }
