/*
 * Main menu panel that turns button clicks into events for the menu flow, and also manages a
 * credits view and a master volume toggle. Show reads any saved game to decide whether Continue
 * appears, and sets the sound label from the mixer's MasterVolume. Single player, tutorial and
 * multiplayer requests are raised only when InputManager.CallControlApplet returns true. The back
 * action closes the credits if they are open and otherwise calls that applet. Continue passes on
 * the save that Show read.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Audio;

using Zalronex.Core;
using Zalronex.Core.UI;

using Zalronex.HexTactics.Visuals;

using System;

namespace Zalronex.HexTactics.View
{
    public class MainMenuUIPanel : UIPanel
    {
        [SerializeField] private GameObject m_ContinueButton;
        [SerializeField] private GameObject m_CreditsPanel;
        [SerializeField] private GameObject m_ButtonsPanel;
        [SerializeField] private GameObject m_BackIconControls;
        [SerializeField] private Button m_ButtonToBeReselectedAfterCredits;
        [SerializeField] private Button m_CreditsBackButton;
        [SerializeField] private Text m_SoundToggleButtonText;
        [SerializeField] private AudioMixer mixer;
        [SerializeField] private GameObject m_Logo;

        private bool m_AreCreditsOpen;
        /// <summary>
        /// Save read in Show; when none exists it is null and Continue is hidden.
        /// </summary>
        private GameStateSave m_GameSave;

        public Event OnSinglePlayerRequested = new Event();

        public Event OnMultiPlayerRequested = new Event();
        public Event<GameStateSave> OnContinueRequested = new Event<GameStateSave>();
        public Event OnQuickMatchRequested = new Event();

        public Event OnRulesRequested = new Event();
        public Event OnExitRequested = new Event();
        public Event<GameRunnerSettings> OnTutorialRequested = new Event<GameRunnerSettings>();

        private bool isTutorial;

        public override void Show(System.Action<UIPanel> callback = null)
        {
            base.Show(callback);

            m_GameSave = GameSaver.GetSavedGame();
            SetContinueEnebled(m_GameSave != null);
            float val = 0f;
            if (mixer.GetFloat("MasterVolume", out val))
            {
                // A level of -80 dB or lower is labelled off, and any other level on. If the mixer
                // has no readable MasterVolume, the label is left unchanged.
                if (val <= -80f)
                {
                    m_SoundToggleButtonText.text = "SOUND OFF";
                }
                else
                {
                    m_SoundToggleButtonText.text = "SOUND ON";
                }
            }
        }

        public void SetContinueEnebled(bool enabled)
        {
            m_ContinueButton.SetActive(enabled);
        }

        protected override void ReturnToPreviousMenu()
        {
            if (m_AreCreditsOpen)
            {
                this.UI_CloseCredits();
            }
            else
            {

                Singleton<InputManager>.GetInstance().CallControlApplet(true);
            }
        }

        public void UI_ContinueClick()
        {
            this.OnContinueRequested.Invoke(m_GameSave);
        }

        public void UI_QuickMatchClick()
        {
            this.OnQuickMatchRequested.Invoke();
        }

        public void UI_Singleplayer()
        {
            if(Singleton<InputManager>.GetInstance().CallControlApplet(true))
            {
                this.OnSinglePlayerRequested.Invoke();
            }

        }

        public void UI_Multiplayer()
        {
            if (Singleton<InputManager>.GetInstance().CallControlApplet())
            {
                this.OnMultiPlayerRequested.Invoke();
            }
        }

        public void UI_Rules()
        {
            this.OnRulesRequested.Invoke();
        }

        public void UI_Exit()
        {
            Application.Quit();
        }

        public void UI_Credits()
        {
            // Credits replace the buttons and logo, and focus moves to the credits back button.
            // UI_CloseCredits undoes each of these steps.
            m_AreCreditsOpen = true;
            m_CreditsPanel.SetActive(true);
            m_ButtonsPanel.SetActive(false);
            m_Logo.SetActive(false);

            m_CreditsBackButton.Select();
        }

        public void UI_Tutorial()
        {
            if (!Singleton<InputManager>.GetInstance().CallControlApplet(true))
            {
                return;
            }

            this.isTutorial = true;
            // The tutorial flag is set on the global controller before the request. The world is a
            // fixed tutorial map with a human player against the tutorial AI.
            Singleton<GlobalGameController>.GetInstance().m_IsTutorial = true;
            var settings = new GameRunnerSettings();
            settings.Player1Controller = EPlayerControllerType.HumanController;
            settings.Player2Controller = EPlayerControllerType.TutorialAIController;
            settings.WorldName = "GridWorld_Tutorial_mobile";

            this.OnTutorialRequested.Invoke(settings);
        }

        public void UI_CloseCredits()
        {
            m_AreCreditsOpen = false;
            m_CreditsPanel.SetActive(false);
            m_ButtonsPanel.SetActive(true);
            m_Logo.SetActive(true);
            m_ButtonToBeReselectedAfterCredits.Select();
        }

        public void UI_ToggleSound()
        {
            float value = 0f;
            if (mixer.GetFloat("MasterVolume", out value))
            {
                // Only exactly 0 counts as on here. Example: at -20 dB the toggle sets 0 and shows
                // SOUND ON, and the next toggle sets -80.
                if (value == 0)
                {
                    mixer.SetFloat("MasterVolume", -80);
                    m_SoundToggleButtonText.text = "SOUND OFF";
                }
                else
                {
                    mixer.SetFloat("MasterVolume", 0);
                    m_SoundToggleButtonText.text = "SOUND ON";
                }
            }
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
