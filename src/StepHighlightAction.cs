/*
 * Modal step that lights the command button for ActionToHighlight. With no pawn configured,
 * Activate chooses between two paths. If WaitForAUserInput is negative, it starts a timed ShowInfo
 * that advances to nextStep; otherwise it only lights the button and leaves advancing to other
 * code. With PawnLocationIDToSelectOnActivate set, the same choice is made later, in
 * OnActivateControllerAfterClearChoice, after that pawn's location has been selected for the
 * player. Deactivate stops a pending ShowInfo and removes the indicator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepHighlightAction : StepShowInfoModal
    {
        public EPlayerAction ActionToHighlight;
        public float ShowInfoDuration = 5;

        public int PawnLocationIDToSelectOnActivate = -1;

        public bool forceNoTimeout = false;

        Coroutine showInfo;

        public override void Activate(GameEvent gameEvent)
        {
            base.Activate(gameEvent);
            // The default of -1 means no pawn is preselected. Any value of 0 or more defers the
            // highlight to OnActivateControllerAfterClearChoice.
            if (PawnLocationIDToSelectOnActivate < 0)
            {
                if (WaitForAUserInput < 0)
                {
                    showInfo = StartCoroutine(ShowInfo());
                }
                else
                {
                    var playerActivationView = PlayerActivationView.GetInstance();
                    playerActivationView.AddTutorialIndicator(ActionToHighlight);
                }
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();
            // A timed message still waiting must not advance the tutorial after this step ended.
            if (showInfo != null)
            {
                StopCoroutine(showInfo);
            }

            var playerActivationView = PlayerActivationView.GetInstance();
            playerActivationView.RemoveTutorialIndicator(ActionToHighlight);
        }

        /// <summary>
        /// Overrides the modal refusal: only the pawn on PawnLocationIDToSelectOnActivate is
        /// accepted, and a refusal here plays no sound.
        /// </summary>
        public override bool TrySelected(Unit pawn)
        {
            if (PawnLocationIDToSelectOnActivate == pawn.Location.LocationId)
            {
                return true;
            }

            return false;
        }

        public override void OnActivateControllerAfterClearChoice(UnityPlayerControllerImpl playerController)
        {
            if (PawnLocationIDToSelectOnActivate >= 0)
            {
                var target = tutorialEvent.FindLocationView(PawnLocationIDToSelectOnActivate);
                // Selects the location through the controller and also marks its view as selected,
                // so the pawn already appears chosen.
                playerController.LocationSelected(target, false);
                target.SetSelected(true);

                if (WaitForAUserInput < 0)
                {
                    showInfo = StartCoroutine(ShowInfo());
                }
                else
                {
                    var playerActivationView = PlayerActivationView.GetInstance();
                    playerActivationView.AddTutorialIndicator(ActionToHighlight);
                }
            }
        }

        IEnumerator ShowInfo()
        {
            var playerActivationView = PlayerActivationView.GetInstance();
            playerActivationView.AddTutorialIndicator(ActionToHighlight);

            // Waits CommonShortMessageDuration seconds. When forceNoTimeout is set, the coroutine
            // runs to its end before its first yield, so the step advances during the call that
            // started it.
            if (!forceNoTimeout)
            {
                yield return new WaitForSeconds(CommonShortMessageDuration);
            }

            showInfo = null;

            playerActivationView = PlayerActivationView.GetInstance();
            playerActivationView.RemoveTutorialIndicator(ActionToHighlight);
            tutorialEvent.SetCurrentStep(nextStep);
            yield return null;
        }
    }
