/*
 * Runs a first-turn tutorial as a single event that tracks progress in an integer State rather
 * than in separate step objects. Activate marks the pawn at LocationIDPawn and shows the pawn
 * hint. TrySelected and OnSelected then let only that pawn through, and once it is picked they
 * start a chain of three timed coroutines. Each coroutine shows one bottom sprite for five
 * seconds, clears it and starts the next, so the commands, player stats and energy hints follow
 * one another over fifteen seconds. State moves through -1, 0, 1, 2, 3, 5 and finally 7.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zalronex.Core;
using Zalronex.HexTactics.View;
using Zalronex.HexTactics.Core;

    public class GameEventTutorialTurn1Test : GameEvent
    {
        public int LocationIDPawn = 101;

        public Sprite highlighPawnInfo;
        public Sprite pressAInfo;

        public Sprite highlightCommandsInfo;
        public Sprite highlightPlayersStatsInfo;
        public Sprite highlightEnergyInfo;

        public Sprite startAnalyzeCommandsInfo;
        public Sprite spawnCommandInfo;
        public Sprite selectSpaceToSpawInfo;
        public Sprite pressAToSpawInfo;
        public Sprite spawnSuccessInfo;
        public Sprite nextTurnInfo;

        /// <summary>
        /// Shown read-only in the inspector. It stays -1 until Activate runs, and OnSelected acts
        /// only when it is 1.
        /// </summary>
        [ShowOnly]
        public int State = -1;

        /// <summary>
        /// Each handle is set when its coroutine starts and set back to null by that coroutine just
        /// before it finishes.
        /// </summary>
        Coroutine commandsTutorial;
        Coroutine playerStatsTutorial;
        Coroutine energyTutorial;

        /// <summary>
        /// base.Activate runs first, then State becomes 0 so TrySelected can accept the pawn.
        /// FindLocationView must find LocationIDPawn, because its result is used without a null
        /// check.
        /// </summary>
        public override void Activate()
        {
            base.Activate();

            SetTutorialInfoBottomSprite(highlighPawnInfo);
            State = 0;
           
            var pawnLocationView = FindLocationView(LocationIDPawn);
            pawnLocationView.SetTutorialIndicator(true);
        }

        /// <summary>
        /// Only the pawn on LocationIDPawn may be selected; its first acceptance moves State from 0
        /// to 1 for OnSelected.
        /// </summary>
        public override bool TrySelected(Unit pawn)
        {
            var result = pawn.Location.LocationId == LocationIDPawn;

            if (result && State == 0)
            {
                // Set only on success while waiting for the pawn, so a refused pick or a later pick
                // of the same pawn leaves State unchanged and the sequence is not started again.
                State = 1;
            }
            

            return result;
        }

        public override void OnSelected(Unit pawn)
        {
            if (pawn == null)
                return;

            // Only the first accepted selection starts the sequence. State becomes 2 at once, so a
            // second OnSelected for the same pawn does nothing.
            if (State == 1)
            {
                if (pawn.Location.LocationId == LocationIDPawn)
                {
                    var pawnLocationView = FindLocationView(LocationIDPawn);
                    pawnLocationView.SetTutorialIndicator(false);
                    State = 2;
                    

                    commandsTutorial = StartCoroutine(CommandsTutorial(5.0f));
                }
                else
                {
                    // Reached when State is 1 but the pawn is not the one at LocationIDPawn. The
                    // case is only logged, and State stays 1.
                    Debug.LogError(string.Empty + this + "_OnSelected_" + pawn);
                }
            }
        }

        /// <summary>
        /// Adds all five command indicators at once and removes the same five after duration
        /// seconds, so every added indicator gets exactly one removal.
        /// </summary>
        IEnumerator CommandsTutorial(float duration)
        {
            var playerActivationView = PlayerActivationView.GetInstance();
            playerActivationView.AddTutorialIndicator(EPlayerAction.Attack);
            playerActivationView.AddTutorialIndicator(EPlayerAction.Disable);
            playerActivationView.AddTutorialIndicator(EPlayerAction.LevelUp);
            playerActivationView.AddTutorialIndicator(EPlayerAction.Move);
            playerActivationView.AddTutorialIndicator(EPlayerAction.Spawn);

            SetTutorialInfoBottomSprite(highlightCommandsInfo);
            State = 3;

            yield return new WaitForSeconds(duration);

            playerActivationView.RemoveTutorialIndicator(EPlayerAction.Attack);
            playerActivationView.RemoveTutorialIndicator(EPlayerAction.Disable);
            playerActivationView.RemoveTutorialIndicator(EPlayerAction.LevelUp);
            playerActivationView.RemoveTutorialIndicator(EPlayerAction.Move);
            playerActivationView.RemoveTutorialIndicator(EPlayerAction.Spawn);

            SetTutorialInfoBottomSprite(null);

            commandsTutorial = null;
            // With 5 seconds for each hint, the stats hint appears 5 seconds after selection and
            // the energy hint 10 seconds after it.
            playerStatsTutorial = StartCoroutine(PlayerStatsTutorial(5.0f));
            yield return null;
        }

        IEnumerator PlayerStatsTutorial(float duration)
        {
            SetTutorialInfoBottomSprite(highlightPlayersStatsInfo);
            State = 5;

            yield return new WaitForSeconds(duration);

            SetTutorialInfoBottomSprite(null);

            playerStatsTutorial = null;
            energyTutorial = StartCoroutine(EnergyTutorial(5.0f));
            yield return null;
        }

        IEnumerator EnergyTutorial(float duration)
        {
            SetTutorialInfoBottomSprite(highlightEnergyInfo);
            State = 7;

            yield return new WaitForSeconds(duration);

            SetTutorialInfoBottomSprite(null);

            energyTutorial = null;
            yield return null;
        }

        /// <summary>
        /// Only logs. Neither the OK button nor the menu button changes State or the running hints.
        /// </summary>
        public override void OnTutorialAOkButtonPressed()
        {
            Debug.Log("OnTutorialAOkButtonPressed()" + this);
        }

        public override void OnTutorialAMenuButtonPressed()
        {
        }
    }
