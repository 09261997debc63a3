/*
 * Drives a hold-to-pass control for the turn. StartPass, if passing is allowed, updates the button
 * label and fades the pass marker in over m_PassTime seconds; StopPass fades it back out. Update
 * runs the fade, and when the marker reaches full it tells the active player's Unity controller to
 * pass. Each turn start resets the fade target and the label.
 */
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Zalronex.HexTactics.View
{
    public class PassController : Singleton<PassController>
    {
        [SerializeField] private float m_PassTime = 0.5f;

        [SerializeField] private Image m_PassMarker;
        [SerializeField] private string m_NormalPassLabel;
        [SerializeField] private string m_AITurnPassLabel;
        [SerializeField] private string m_AIStoppingLabel;
        [SerializeField] private string m_AIPassingLabel;
        [SerializeField] private Text m_ButtonLabelObject;

        private Player m_CurrentPlayer;

        /// <summary>
        /// Fade progress from 0 to 1. The marker's alpha is this value squared.
        /// </summary>
        private float m_CurrentAlpha = 0;
        private float m_TargetAlpha = 0;

        private EventBinder m_Binder = new EventBinder();

        public void Init(Game game)
        {
            m_Binder.Bind<Player>(game.Events.OnTurnStarted, HandleTurnStarted);
            m_CurrentAlpha = 0;
            m_TargetAlpha = 0;
        }

        private bool IsPlayerAI(Player player)
        {
            // Only these two controller types count as AI.
            return player.Controller is SmartAIPlayerController || player.Controller is AIRandomPlayerController;
        }

        private void HandleTurnStarted(Player player)
        {
            m_CurrentPlayer = player;
            m_TargetAlpha = 0;

            if (IsPlayerAI(player))
            {
                m_ButtonLabelObject.text = m_AITurnPassLabel;
                // A turn start restores the 20-point label; the stopping and passing labels that
                // OnClick sets use 14.
                m_ButtonLabelObject.fontSize = 20;
            }
            else
            {
                m_ButtonLabelObject.text = m_NormalPassLabel;
                m_ButtonLabelObject.fontSize = 20;
            }
        }

        public void StartPass()
        {
            bool canPass = GameRunner.CanPass();

            if (!canPass)
            {
                return;
            }
            OnClick();
            m_TargetAlpha = 1;
        }

        public void StopPass()
        {
            m_TargetAlpha = 0;
        }

        public void OnClick()
        {
            bool canPass = GameRunner.CanPass();

            if (!canPass)
            {
                return;
            }

            if (IsPlayerAI(m_CurrentPlayer))
            {
                m_ButtonLabelObject.text = m_AIStoppingLabel;
                m_ButtonLabelObject.fontSize = 14;
            }
            else
            {
                // A human player's label is left alone once it already shows the stopping label.
                if (m_ButtonLabelObject.text == m_AIStoppingLabel)
                {
                    return;
                }
                m_ButtonLabelObject.text = m_AIPassingLabel;
                m_ButtonLabelObject.fontSize = 14;
            }
        }

        private void Update()
        {
            // Once the fade reaches its target, later frames return here, so the pass below fires
            // once per completed fade-in.
            if (m_TargetAlpha == m_CurrentAlpha)
            {
                return;
            }

            // The fade moves at 1/m_PassTime per second. With 0.5, a full 0-to-1 fade takes half a
            // second, and releasing early through StopPass fades back without passing.
            m_CurrentAlpha = Mathf.MoveTowards(m_CurrentAlpha, m_TargetAlpha, Time.deltaTime / m_PassTime);

            Color c = m_PassMarker.color;
            // Squaring keeps the start faint: halfway through, 0.5 gives an alpha of 0.25.
            c.a = m_CurrentAlpha * m_CurrentAlpha;
            m_PassMarker.color = c;

            if (m_TargetAlpha == 1 && m_TargetAlpha == m_CurrentAlpha)
            {

                UnityPlayerControllerImpl unityController = Singleton<GameRunner>.GetInstance().GetActivePlayerUnityController();
                if (unityController != null)
                {
                    unityController.Pass();
                }
            }
        }
    }
}
