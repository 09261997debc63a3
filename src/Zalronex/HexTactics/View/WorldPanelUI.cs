/*
 * Lets the player cycle through level preview sprites and start a game on the chosen one. Awake
 * shows the first sprite and its label, and Next and Prev wrap around the LevelMinis array. Play
 * raises OnPlayGameRequested with both players set to human controllers and the world named after
 * the selected sprite.
 */
using Zalronex.Core;
using Zalronex.Core.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Zalronex.HexTactics.View
{
    public class WorldPanelUI : UIPanel
    {
        [SerializeField] private Text m_WorldText;
        [SerializeField] private Image m_WorldMiniImage;

        public SinglePlayerMenuUI singlePlayerMenuUI;

        private int m_WorldIndex = 0;


        /// <summary>
        /// Each sprite's name becomes the world name in the settings; Awake indexes entry 0, so the
        /// array needs at least one entry.
        /// </summary>
        public Sprite[] LevelMinis;

        public Event OnBackRequested = new Event();
        public Event<GameRunnerSettings> OnPlayGameRequested = new Event<GameRunnerSettings>();

        protected override void Awake()
        {
            base.Awake();

            InitPlayerControllersSelection();
            InitWorldSelection();
        }




        private void InitPlayerControllersSelection()
        {

        }

        private void InitWorldSelection()
        {
            m_WorldMiniImage.sprite = LevelMinis[m_WorldIndex];
            UpdateLevelName();
        }

        public void UI_Play()
        {
            GameRunnerSettings settings = new GameRunnerSettings();
            settings.Player1Controller = EPlayerControllerType.HumanController;
            settings.Player2Controller = EPlayerControllerType.HumanController;
            settings.WorldName = LevelMinis[m_WorldIndex].name;

            OnPlayGameRequested.Invoke(settings);
        }

        public void UI_NextWorld()
        {
            // With n sprites the last index wraps to 0, and UI_PrevWorld wraps 0 to n-1.
            m_WorldIndex = (m_WorldIndex + 1) % LevelMinis.Length;
            m_WorldMiniImage.sprite = LevelMinis[m_WorldIndex];
            UpdateLevelName();
        }

        public void UI_PrevWorld()
        {
            m_WorldIndex = (m_WorldIndex - 1) < 0 ? LevelMinis.Length - 1 : m_WorldIndex - 1;
            m_WorldMiniImage.sprite = LevelMinis[m_WorldIndex];
            UpdateLevelName();
        }

        /// <summary>
        /// The final label replaces the sprite name: indices 0 to 6 read GRID 1 to GRID 7, and from
        /// index 7 the count restarts, so index 7 reads HEX 1 and index 9 reads HEX 3.
        /// </summary>
        private void UpdateLevelName()
        {
            m_WorldText.text = LevelMinis[m_WorldIndex].name;
            if (m_WorldIndex < 7)
                m_WorldText.text = "GRID " + (m_WorldIndex + 1);
            else
                m_WorldText.text = "HEX " + ((m_WorldIndex % 7) + 1);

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
