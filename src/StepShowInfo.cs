/*
 * Timed step. Activate starts a coroutine that waits CommonShortMessageDuration seconds and then
 * moves the tutorial to nextStep. Unlike StepShowInfoModal, it keeps the base input handling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepShowInfo : GameEventTutorialStep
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
