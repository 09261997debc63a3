/*
 * Modal step that lights all five command buttons at once, one second after Activate. It never
 * advances the tutorial itself. Other code must change the step, and Deactivate then clears
 * everything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepHighlightCommands : StepShowInfoModal
    {
        Coroutine commandsTutorial;

        public override void Activate(GameEvent gameEvent)
        {
            base.Activate(gameEvent);
            commandsTutorial = StartCoroutine(CommandsTutorial());
        }

        /// <summary>
        /// The coroutine is stopped and all five indicators are removed even if it has not added them
        /// yet, so leaving early leaves none behind.
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
            // commandsTutorial is null once the indicators are up, so StopCoroutine runs only
            // while the one-second wait is still pending.
            if (commandsTutorial != null)
            {
                StopCoroutine(commandsTutorial);
            }
            var playerActivationView = PlayerActivationView.GetInstance();
            playerActivationView.RemoveTutorialIndicator(EPlayerAction.Attack);
            playerActivationView.RemoveTutorialIndicator(EPlayerAction.Disable);
            playerActivationView.RemoveTutorialIndicator(EPlayerAction.LevelUp);
            playerActivationView.RemoveTutorialIndicator(EPlayerAction.Move);
            playerActivationView.RemoveTutorialIndicator(EPlayerAction.Spawn);
        }

        IEnumerator CommandsTutorial()
        {
            // If Deactivate comes during this delay, no indicator is ever added.
            yield return new WaitForSeconds(1.0f);

            var playerActivationView = PlayerActivationView.GetInstance();
            playerActivationView.AddTutorialIndicator(EPlayerAction.Attack);
            playerActivationView.AddTutorialIndicator(EPlayerAction.Disable);
            playerActivationView.AddTutorialIndicator(EPlayerAction.LevelUp);
            playerActivationView.AddTutorialIndicator(EPlayerAction.Move);
            playerActivationView.AddTutorialIndicator(EPlayerAction.Spawn);

            commandsTutorial = null;
            yield return null;
        }
    }
