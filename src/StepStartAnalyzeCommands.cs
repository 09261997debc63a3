/*
 * Modal step that can mark one location and can advance by itself, each only when configured to.
 * ShowInfoDuration acts only as a switch. Above zero, the step moves to nextStep after
 * CommonShortMessageDuration seconds; at zero or below, it waits for other code to change the
 * step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepStartAnalyzeCommands : StepShowInfoModal
    {
        public float ShowInfoDuration = 5;
        public int LocationToHighlightID = -1;
        LocationView locationView;

        Coroutine showInfo;

        public override void Activate(GameEvent gameEvent)
        {
            base.Activate(gameEvent);
            if (ShowInfoDuration > 0)
            {
                showInfo = StartCoroutine(ShowInfo());
            }

            // The default of -1 marks nothing, and Deactivate's null check covers that case.
            if (LocationToHighlightID >= 0)
            {
                if (locationView == null)
                {
                    locationView = tutorialEvent.FindLocationView(LocationToHighlightID);
                }
                locationView.SetTutorialIndicator(true);
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();
            if (locationView)
            {
                locationView.SetTutorialIndicator(false);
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
