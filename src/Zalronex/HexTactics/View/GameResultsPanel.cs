/*
 * Shows the end-of-match results popup. Show reads the current game's results from GameRunner and
 * passes them to Setup. Setup works out winner and loser, tints buttons, labels, icons and stat
 * texts with the two players' colors, and fills the numbers from GameStats. The popup and its
 * background stay hidden for m_TimeoutBeforeShowing seconds after the panel opens, then appear
 * with the menu button selected. Player input is off from Show until OnHidden, and each button
 * handler raises its event and then hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zalronex.Core;
using Zalronex.Core.UI;
using Zalronex.HexTactics.Core.Commands;
using Zalronex.HexTactics.Core;
using System;
using UnityEngine.UI;

namespace Zalronex.HexTactics.View
{
    public class GameResultsPanel : UIPanel
    {
        [SerializeField] private Image m_MenuButton;
        [SerializeField] private Image m_RestartButton;
        [SerializeField] private Image m_NextLevelButton;
        [SerializeField] private Image m_PopupPanel;
        [SerializeField] private Image m_Background;
        [SerializeField] private Text m_WinnerSpawned;
        [SerializeField] private Text m_WinnerDestroyed;
        [SerializeField] private Text m_WinnerLost;
        [SerializeField] private Text m_WinnerUpgraded; 
        [SerializeField] private Text m_WinnerActions;
        [SerializeField] private Text m_LoserSpawned;
        [SerializeField] private Text m_LoserDestroyed;
        [SerializeField] private Text m_LoserLost;
        [SerializeField] private Text m_LoserUpgraded;
        [SerializeField] private Text m_LoserActions;
        [SerializeField] private Text m_Rounds;
        [SerializeField] private Image[] m_Icons;
        [SerializeField] private Image m_WinnerLabel;
        [SerializeField] private Sprite m_RedWinnerLabel;
        [SerializeField] private Sprite m_BlueWinnerLabel;
        [SerializeField] private Text m_SideWinnerLabel;
        [SerializeField] private Text m_SideLoserLabel;

        /// <summary>
        /// Set by Setup. The loser is whichever player PlayersManager returns as the other one for
        /// the winner's id.
        /// </summary>
        private Player m_Winner;
        private Player m_Loser;

        private Color m_WinnerColor;
        private Color m_LoserColor;

        private string m_WinnerStatsName;
        private string m_LoserStatsName;
        
        [SerializeField] private string m_BlueName = "BLUE";
        [SerializeField] private string m_RedName = "RED";

        public Event OnLeaveRequested = new Event();
        /// <summary>
        /// These are declared with new, so they hide the UIPanel members of the same name. Code
        /// that holds this panel as a UIPanel reaches the base fields, not these.
        /// </summary>
        public new Event<GameRunnerSettings> OnPlayGameRequested = new Event<GameRunnerSettings>();
        public new Event<GameRunnerSettings> OnRestartRequested = new Event<GameRunnerSettings>();
        public Event<GameRunnerSettings> OnNextLevelRequested = new Event<GameRunnerSettings>();
        /// <summary>
        /// Seconds between Show and the popup appearing. With the default of 4, the popup and
        /// background turn on four seconds after the panel opens.
        /// </summary>
        [SerializeField] private float m_TimeoutBeforeShowing = 4;

        private void Start()
        {
            // Hands this panel to GlobalGameController at Start, once for the restart event and
            // once for the next-level event.
            Singleton<GlobalGameController>.GetInstance().InjectRestartEvent(this);
            Singleton<GlobalGameController>.GetInstance().InjectNextLevelEvent(this);
        }

        public void Setup(GameResults gameResults)
        {
            // A null result returns here and leaves the panel as the previous Setup left it, with
            // its old winner, colors and stats.
            if (gameResults == null) return;
            m_Winner = gameResults.WinningPlayer;
            // Must run before the color, label and stat steps below, which all read m_Winner and
            // m_Loser.
            m_Loser = Singleton<GameRunner>.GetInstance().Game.PlayersManager.GetOtherPlayer(m_Winner.PlayerId);

            m_WinnerColor = Singleton<PlayerActivationView>.GetInstance().GetColorForPlayer(m_Winner.PlayerId);
            m_LoserColor = Singleton<PlayerActivationView>.GetInstance().GetColorForPlayer(m_Loser.PlayerId);

            m_MenuButton.color = m_WinnerColor;
            m_PopupPanel.color = m_WinnerColor;
            m_RestartButton.color = m_WinnerColor;
            m_NextLevelButton.color = m_WinnerColor;

            SetNextLevelButtonVisibility();
            
            SetupLabels();
            SetupIcons();
            SetupPlayersStats();
            SetupPlayersStatsColors();
        }

        private void SetNextLevelButtonVisibility()
        {
            // The next-level button shows only in a campaign, when the campaign player won, and
            // when this was not the final level. For example, a win by player 1 while
            // m_CampaignPlayerId is 0 hides it.
            m_NextLevelButton.gameObject.SetActive(Singleton<GlobalGameController>.GetInstance().m_IsCampaign 
                && Singleton<GlobalGameController>.GetInstance().m_CampaignPlayerId == m_Winner.PlayerId
                && !Singleton<GlobalGameController>.GetInstance().m_FinalCampaignLevel);
        }

        private void SetupIcons()
        {
            for (int i = 0; i < m_Icons.Length; i++) {
                m_Icons[i].color = m_WinnerColor;
            }
        }

        private void SetupLabels()
        {
            // Player id 0 is treated as red and any other id as blue, both for the sprite here and
            // for the two side names below.
            m_WinnerLabel.sprite = m_Winner.PlayerId == 0 ? m_RedWinnerLabel : m_BlueWinnerLabel;
            m_WinnerLabel.color = m_WinnerColor;
            m_SideWinnerLabel.color = m_WinnerColor;
            m_SideLoserLabel.color = m_LoserColor;
            m_SideWinnerLabel.text = m_Winner.PlayerId == 0 ? m_RedName : m_BlueName;
            m_SideLoserLabel.text = m_Loser.PlayerId == 0 ? m_RedName : m_BlueName;
        }

        private void SetupPlayersStats()
        {
            // Each stat array is indexed by player id, so it must hold entries for both players'
            // ids. The shared turn count is shown once, as the rounds value.
            m_WinnerSpawned.text = GameStats.GetInstance().m_Spawned[m_Winner.PlayerId].ToString();
            m_WinnerDestroyed.text = GameStats.GetInstance().m_Destroyed[m_Winner.PlayerId].ToString();
            m_WinnerLost.text = GameStats.GetInstance().m_Lost[m_Winner.PlayerId].ToString();
            m_WinnerUpgraded.text = GameStats.GetInstance().m_Upgraded[m_Winner.PlayerId].ToString();
            m_WinnerActions.text = GameStats.GetInstance().m_Actions[m_Winner.PlayerId].ToString();
            m_Rounds.text = GameStats.GetInstance().m_Turns.ToString();
            
            m_LoserSpawned.text = GameStats.GetInstance().m_Spawned[m_Loser.PlayerId].ToString();
            m_LoserDestroyed.text = GameStats.GetInstance().m_Destroyed[m_Loser.PlayerId].ToString();
            m_LoserLost.text = GameStats.GetInstance().m_Lost[m_Loser.PlayerId].ToString();
            m_LoserUpgraded.text = GameStats.GetInstance().m_Upgraded[m_Loser.PlayerId].ToString();
            m_LoserActions.text = GameStats.GetInstance().m_Actions[m_Loser.PlayerId].ToString();
        }

        private void SetupPlayersStatsColors()
        {
            // The winner-side texts and the rounds count take the winner's color; the loser-side
            // texts take the loser's color.
            m_WinnerSpawned.color = m_WinnerColor;
            m_WinnerDestroyed.color = m_WinnerColor;
            m_WinnerLost.color = m_WinnerColor;
            m_WinnerUpgraded.color = m_WinnerColor;
            m_WinnerActions.color = m_WinnerColor;
            m_Rounds.color = m_WinnerColor;
            
            m_LoserSpawned.color = m_LoserColor;
            m_LoserDestroyed.color = m_LoserColor;
            m_LoserLost.color = m_LoserColor;
            m_LoserUpgraded.color = m_LoserColor;
            m_LoserActions.color = m_LoserColor;
        }

      
        public override void Show(Action<UIPanel> callback = null)
        {
            // The results are re-read from the running game on every Show, so a panel reused
            // across matches is refilled each time.
            GameResults results = Singleton<GameRunner>.GetInstance().Game.GameResults;
            Setup(results);

            // Hidden before base.Show, so the rest of the panel shows first and ShowLate turns
            // these two on later.
            m_PopupPanel.gameObject.SetActive(false);
            m_Background.gameObject.SetActive(false);

            base.Show(callback);
            StartCoroutine(ShowLate(callback));
            
            // Input stays off until OnHidden turns it back on, so the board can't be used behind
            // the results.
            Singleton<InputManager>.GetInstance().Deactivate();
        }

        private IEnumerator ShowLate(Action<UIPanel> callback = null)
        {
            yield return new WaitForSeconds(m_TimeoutBeforeShowing);
            m_PopupPanel.gameObject.SetActive(true);
            m_Background.gameObject.SetActive(true);
            // Focus is set only once the popup is visible: the menu button becomes the first
            // selected object and is also selected directly.
            m_FirstSelected = m_MenuButton.GetComponent<Button>().gameObject;
            GainInteractionFocus();
            m_MenuButton.GetComponent<Button>().Select();
        }

        public void UI_LeaveGame()
        {
            // Each UI_ handler raises its event before Hide, so listeners run while the panel is
            // still shown. The restart and next-level handlers pass the static
            // GameRunner.s_Settings.
            OnLeaveRequested.Invoke();
            Hide(true);
        }

        public void UI_RestartGame()
        {
            OnRestartRequested.Invoke(GameRunner.s_Settings);
            Hide(true);
        }

        public void UI_NextLevel()
        {
            OnNextLevelRequested.Invoke(GameRunner.s_Settings);
            Hide(true);       
        }

        
        protected override void OnHidden()
        {
            base.OnHidden();
            Singleton<InputManager>.GetInstance().Activate();
        }
    }
}
