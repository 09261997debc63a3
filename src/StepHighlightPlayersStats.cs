/*
 * Modal step whose Deactivate sets fixed colours on both players' stats texts.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

    public class StepHighlightPlayersStats : StepShowInfoModal
    {
        public override void Deactivate()
        {
            base.Deactivate();

            var playerActivationView = PlayerActivationView.GetInstance();
            // Skipped when no PlayerActivationView instance exists, so leaving the step without
            // that view does not fail.
            if (playerActivationView)
            {
                playerActivationView.Player0Stats.color = new Color(196 / 255f, 38 / 255f, 64 / 255f, 1);
                playerActivationView.Player1Stats.color = new Color(27 / 255f, 255 / 255f, 255 / 255f, 1);
            }
        }
    }
