/*
 * Holds single-player menu state: two player-type indices that cycle through the three entries of
 * m_PlayersLabels and update their text fields, and difficulty buttons that raise OnNextRequested
 * with a mode. Exit and the back action both raise OnBackRequested.
 */
using Zalronex.Core;
using Zalronex.Core.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Zalronex.HexTactics.View
{
    public class SinglePlayerMenuUI : UIPanel
    {
        [SerializeField] private Text m_Player1Text;
        [SerializeField] private Text m_Player2Text;

        /// <summary>
        /// Indices into m_PlayersLabels; the Next and Prev methods keep them within 0 to 2.
        /// </summary>
        public int m_Player1Index = 0;
        public int m_Player2Index = 0;

        private readonly string[] m_PlayersLabels = new[] {
            "HUMAN",
            "EASY AI",
            "NORMAL AI"
        };
        private readonly string[] m_WorldsLabels = new[] {
            "SQUARE",
            "HEX",
            "SQUARE4",
            "HEX4"
        };

        /// <summary>
        /// Values of EPlayerControllerType in declaration order, read once per instance.
        /// </summary>
        public System.Array m_PlayersEnum = System.Enum.GetValues(typeof(EPlayerControllerType));

        /// <summary>
        /// Scene names from GameConsts, listed in the same order as m_WorldsLabels.
        /// </summary>
        private readonly string[] m_WorldsScenes = new[] {
            GameConsts.GridWorldScene,
            GameConsts.HexWorldScene,
            GameConsts.GridWorldScene_4,
            GameConsts.HexWorldScene_4
        };

        public Event OnBackRequested = new Event();
        public Event<MainMenu_SinglePlayerState.ESingleMode> OnNextRequested = new Event<MainMenu_SinglePlayerState.ESingleMode>();
        public Event<GameRunnerSettings> OnPlayGameRequested = new Event<GameRunnerSettings>();

        protected override void Awake()
        {
            base.Awake();

        }

        private void InitPlayerControllersSelection()
        {
            m_Player1Text.text = m_PlayersLabels[m_Player1Index];
            m_Player2Text.text = m_PlayersLabels[m_Player2Index];
        }

        public void UI_EasyGame()
        {
            OnNextRequested.Invoke(MainMenu_SinglePlayerState.ESingleMode.EASY);
        }
        public void UI_NormalGame()
        {
            OnNextRequested.Invoke(MainMenu_SinglePlayerState.ESingleMode.NORMAL);
        }
        public void UI_DebugGame()
        {
            OnNextRequested.Invoke(MainMenu_SinglePlayerState.ESingleMode.DEBUG);
        }
        public void UI_RandomGame()
        {
        }

        public void UI_NextPlayer1()
        {
            // Wraps forward: with three labels, index 2 becomes 0.
            m_Player1Index = (m_Player1Index + 1) % m_PlayersLabels.Length;
            m_Player1Text.text = m_PlayersLabels[m_Player1Index];
        }

        public void UI_NextPlayer2()
        {
            m_Player2Index = (m_Player2Index + 1) % m_PlayersLabels.Length;
            m_Player2Text.text = m_PlayersLabels[m_Player2Index];
        }

        public void UI_PrevPlayer1()
        {
            // Wraps backward: index 0 becomes 2, the last label.
            m_Player1Index = (m_Player1Index - 1) < 0 ? m_PlayersLabels.Length - 1 : m_Player1Index - 1;
            m_Player1Text.text = m_PlayersLabels[m_Player1Index];
        }

        public void UI_PrevPlayer2()
        {
            m_Player2Index = (m_Player2Index - 1) < 0 ? m_PlayersLabels.Length - 1 : m_Player2Index - 1;
            m_Player2Text.text = m_PlayersLabels[m_Player2Index];
        }

        public void UI_Exit()
        {
            OnBackRequested.Invoke();
        }

        protected override void ReturnToPreviousMenu()
        {
            OnBackRequested.Invoke();
        }


    }
}
