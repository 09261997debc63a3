/*
 * Opening modal step that blocks the mouse. After ShowInfoDuration seconds it clears the middle
 * and bottom tutorial sprites and moves to nextStep. Other input is refused through
 * StepShowInfoModal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepWelcome : StepShowInfoModal
    {
        /// <summary>
        /// With the default of 2, the welcome stays for two seconds whatever the player does.
        /// </summary>
        public float ShowInfoDuration = 2.0f;
        Coroutine waitAndGoOn;

        public override void Activate(GameEvent gameEvent)
        {
            base.Activate(gameEvent);
            waitAndGoOn = StartCoroutine(WaitAndGoOn());
        }

        IEnumerator WaitAndGoOn()
        {
            yield return new WaitForSeconds(ShowInfoDuration);
            tutorialEvent.SetTutorialInfoMiddleSprite(null);
            tutorialEvent.SetTutorialInfoBottomSprite(null);
            waitAndGoOn = null;
            tutorialEvent.SetCurrentStep(nextStep);
            yield return null;
        }

        public override bool IsMouseBlocked()
        {
            return true;
        }
    }
