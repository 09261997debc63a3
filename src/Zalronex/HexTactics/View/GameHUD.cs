/*
 * In-game HUD panel that wires its child views to a game and keeps the deselect button in step
 * with the active player's selection. InitView must be called with the game before use; it sets up
 * per-player stats, the activation, actions, radial menu and pass views, and whichever tutorial
 * views are assigned. Show refreshes the action and activation views. Each Update shows
 * cancelButton1 only while the active controller has selected locations. Exit opens the leave-game
 * confirmation panel through the shared UI manager.
 */
namespace Zalronex.HexTactics.View
{
    using Zalronex.Core.UI;
    using Zalronex.Core;
    using Zalronex.View;
    using Zalronex.HexTactics.Core;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class GameHUD : UIPanel
    {
        [SerializeField]
        private List<PlayerStats> m_Stats;

        [SerializeField]
        private PlayerActivationView m_PlayerActivationView;

        [SerializeField]
        private PlayerActionsView m_PlayerActionsView;

        [SerializeField]
        private RadialMenuController m_RadialMenuController;

        [SerializeField]
        private PassController m_PassController;

        [SerializeField]
        private TutorialText m_TutorialText;

        [SerializeField]
        private TutorialInfoFade m_TutorialInfoFade;

        [SerializeField]
        private TutorialInfoMiddle m_TutorialInfoMiddle;

        [SerializeField]
        private TutorialInfoMiddleMenuButton m_TutorialInfoMiddleMenuButton;

        [SerializeField]
        private TutorialInfoBottom m_TutorialInfoBottom;

        [SerializeField]
        private TutorialInfoBottomOkButton m_TutorialInfoBottomOkButton;

        public GameObject cancelButton1, cancelButton2;

        private Color m_PlayerTitleTargetColor = Color.white;
        private Color m_PlayerTitleCurrentColor = Color.white;

        public override void Show(System.Action<UIPanel> callback = null)
        {
            base.Show(callback);

            m_PlayerActionsView.Refresh();
            m_PlayerActivationView.Refresh();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        public void InitView(Game game)
        {
            this.InitPlayerStats(game);
            m_PlayerActivationView.InitView(game);

            m_PlayerActionsView.InitView(game);
            m_RadialMenuController.InitView(game);
            m_PassController.Init(game); 

            // Tutorial views are optional, so each is initialized only when it is assigned in the
            // inspector.
            if (m_TutorialText != null)
                m_TutorialText.Init(game);

            if (m_TutorialInfoMiddle != null)
                m_TutorialInfoMiddle.Init(game);

            if (m_TutorialInfoBottom != null)
                m_TutorialInfoBottom.Init(game);

            if (m_TutorialInfoMiddleMenuButton != null)
                m_TutorialInfoMiddleMenuButton.Init(game);

            if (m_TutorialInfoBottomOkButton != null)
                m_TutorialInfoBottomOkButton.Init(game);

            if (m_TutorialInfoFade != null)
                m_TutorialInfoFade.Init(game);

            // This only sets the initial state; outside tutorials, Update overrides it from the
            // selection every frame.
            cancelButton1.gameObject.SetActive(game.ShowCancelButtons);
        }

        /// <summary>
        /// Assumes m_Stats has at least as many entries as the game has players; entries beyond the
        /// player count stay uninitialized.
        /// </summary>
        private void InitPlayerStats(Game game)
        {
            for (int i = 0; i < game.PlayersManager.Players.Count; i++)
            {
                m_Stats[i].InitView(game.PlayersManager.Players[i]);
            }
        }

        public void UI_Exit()
        {
            Exit();
        }

        /// <summary>
        /// Being static, it can be called without a HUD instance.
        /// </summary>
        public static void Exit()
        {
            HTUIManager.GetHTInstance().ShowPanel(EPanelId.LeaveGameConfirm, LeaveConfirmLoaded);
        }

        private static void LeaveConfirmLoaded(UIPanel panel)
        {
        }

        public void UI_TutorialAMenu()
        {
        }

        public void UI_TutorialAOk()
        {
        }

        private void ShowDeselectButton() 
        {
            cancelButton1.SetActive(true);
        }
        
        private void HideDeselectButton() 
        {
            cancelButton1.SetActive(false);
        }

        private void DeselectButtonVisibilitySwitcher()
        {
            // Skipped when no game runner exists or in tutorials, which leaves the button as it
            // is.
            if (GameRunner.GetInstance() == null || GlobalGameController.GetInstance().m_IsTutorial)
            { 
                return;
            }

            try 
            {
                // With no active local controller there is nothing to show or hide, so the button
                // keeps its state.
                if (GameRunner.GetInstance().GetActivePlayerUnityController() == null)
                {
                    return;
                }

                var selectedLocations = GameRunner.GetInstance().GetActivePlayerUnityController().LocationSelector.SelectedLocations;

                // A selection count of zero hides the button; any selected location shows it.
                if ((selectedLocations.Count <= 0))
                {
                    this.HideDeselectButton();
                }
                else 
                {
                    this.ShowDeselectButton();
                }
            }
            catch(System.ArgumentOutOfRangeException) {
                // Thrown at the end of game. Ignore.
            }
        }

        /// <summary>
        /// Runs the base panel update first, then the visibility check, every frame.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            DeselectButtonVisibilitySwitcher();
        }
    }
}
