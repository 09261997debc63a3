/*
 * Keeps the match HUD in the active player's color and names the two sides. On each turn start it
 * fades the listed HUD graphics from the other player's color to the new one, pausing GameRunner
 * until the fade ends. Every frame it writes the active side's name plus a suffix into the
 * current-player label. For the tutorial it keeps a set of override graphics that SetColor skips,
 * so they can hold a separate highlight color, plus a list of highlighted actions. Releasing
 * overrides or changing indicators repaints the HUD in player 0's color.
 */
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zalronex.HexTactics.View
{
    public class PlayerActivationView : Singleton<PlayerActivationView>
    {
        [SerializeField] private string m_Player1Name = "RED";
        [SerializeField] private string m_Player2Name = "BLUE";

        [SerializeField] private string m_SingleplayerAIName = "AI";
        [SerializeField] private string m_EasyAIName = "EASY";
        [SerializeField] private string m_NormalAIName = "NORMAL";
        [SerializeField] private string m_SingleplayerPlayerName = "PLAYER";

        [SerializeField] private string m_CurrentPlayerLabelAppendix = " TURN";

        [SerializeField] private Text m_Text;
        [SerializeField] private Color[] m_PlayersColors;
        [SerializeField] private List<Graphic> m_GraphicsToChangeColor;
        [SerializeField] private Text m_CurrentPlayerLabel;

        [SerializeField] private Text m_BluePlayerLabel;
        [SerializeField] private Text m_RedPlayerLabel;
        [SerializeField] private GameObject m_GameHUD;

        /// <summary>
        /// The color the HUD shows or is fading toward. HandleTurnStarted compares against it to
        /// decide whether to skip a fade.
        /// </summary>
        public Color ActivePlayerColor { get; private set; }

        private Coroutine m_Coroutine;
        private EventBinder m_EventBinder = new EventBinder();

        [SerializeField] private Color m_TutorialColor;
        List<Graphic> m_ColorOverrides = new List<Graphic>();
        public List<EPlayerAction> tutorialIndicators = new List<EPlayerAction>();

        public Image Player0Stats;
        public Image Player1Stats;

        public void InitView(Game game)
        {
            // Clears earlier bindings first, so repeated InitView calls leave only one turn
            // handler.
            m_EventBinder.UnBindAll();
            m_EventBinder.Bind<Player>(game.Events.OnTurnStarted, HandleTurnStarted);
            InitPlayerLabels();
        }

        private void InitPlayerLabels()
        {
            if (Singleton<GlobalGameController>.GetInstance().m_IsCampaign)
            {
                // In a campaign, the AI is the side that is not m_CampaignPlayerId. If the
                // campaign player is 0, red shows the player name and blue shows an AI name such
                // as NORMAL AI with the default names. Otherwise red is the AI.
                int currentAiPlayerId = 0;
                if (Singleton<GlobalGameController>.GetInstance().m_CampaignPlayerId == 0)
                {
                    currentAiPlayerId = 1;
                    m_RedPlayerLabel.text = m_SingleplayerPlayerName;
                    m_BluePlayerLabel.text = GetAIPlayerNamePrefix(currentAiPlayerId) + " " + m_SingleplayerAIName;
                }
                else
                {
                    m_RedPlayerLabel.text = GetAIPlayerNamePrefix(currentAiPlayerId) + " " + m_SingleplayerAIName;
                    m_BluePlayerLabel.text = m_SingleplayerPlayerName;
                }
            }
            else
            {
                m_RedPlayerLabel.text = m_Player1Name;
                m_BluePlayerLabel.text = m_Player2Name;
            }
        }

        private string GetAIPlayerNamePrefix(int currentAiPlayerId)
        {
            List<Player> players = Singleton<GameRunner>.GetInstance().Game.PlayersManager.Players;
            // A SmartAIPlayerController is labelled with the normal-AI name; any other controller
            // type gets the easy name.
            if (players[currentAiPlayerId].Controller is SmartAIPlayerController)
            {
                return m_NormalAIName;
            }
            return m_EasyAIName;
        }

        private void UpdateCurrentPlayerLabel()
        {
            if (Singleton<GameRunner>.GetInstance() == null)
            {
                return;
            }

            try
            {
                int activePlayerId = Singleton<GameRunner>.GetInstance().Game.TurnsManager.ActivePlayer.PlayerId;
                // Player id 0 reads the red label and any other id the blue one. With the default
                // names and player 1 active, the result is BLUE TURN.
                m_CurrentPlayerLabel.text = activePlayerId == 0 ? m_RedPlayerLabel.text : m_BluePlayerLabel.text;
                m_CurrentPlayerLabel.text += m_CurrentPlayerLabelAppendix;
            }
            catch (ArgumentOutOfRangeException)
            {
                // index of active player is out of range, empty the text
                m_CurrentPlayerLabel.text = string.Empty;
            }
        }

        public void Refresh()
        {
            // Switches to player 0's color at once, without a fade.
            SetColor(m_PlayersColors[0]);
            ActivePlayerColor = m_PlayersColors[0];
        }

        public void AddTutorialIndicator(EPlayerAction action)
        {
            // AddUnique keeps each action listed only once. Both adding and removing repaint the
            // HUD through Refresh.
            tutorialIndicators.AddUnique(action);
            Refresh();
        }
        public void RemoveTutorialIndicator(EPlayerAction action)
        {
            tutorialIndicators.Remove(action);
            Refresh();
        }
        public bool IsTutorialIndicator(EPlayerAction action)
        {
            return tutorialIndicators.Contains(action);
        }

        public Color GetColorForPlayer(int playerId)
        {
            return m_PlayersColors[playerId];
        }

        private void HandleTurnStarted(Player player)
        {
            // A fade that is still running is stopped here and its pause released, because its own
            // UnPause at the end will no longer run. This keeps each Pause matched by one UnPause.
            if (m_Coroutine != null)
            {
                StopCoroutine(m_Coroutine);
                m_Coroutine = null;
                Singleton<GameRunner>.GetInstance().UnPause();
            }

            // Assumes two players: for id 1 the previous color is index 0, and for id 0 it is
            // index 1.
            Color previousColor = m_PlayersColors[(player.PlayerId + 1) % 2];
            Color newColor = m_PlayersColors[player.PlayerId];
            // When the color already matches, nothing is paused, so no fade and no UnPause are
            // needed.
            if (ActivePlayerColor == newColor)
            {
                return;
            }
            Singleton<GameRunner>.GetInstance().Pause();

            ActivePlayerColor = newColor;
            m_Coroutine = StartCoroutine(Co_ChangeColor(previousColor, newColor));
        }

        public void HighlightColorOverrides()
        {
            StartCoroutine(Co_ChangeOverrideColor(m_TutorialColor));
        }

        IEnumerator Co_ChangeOverrideColor(Color targetColor)
        {
            float transitionTime = Singleton<ViewGlobalParams>.GetInstance().Params.UIParams.UIColorTransitionTime;

            float t = 0;
            // Each frame blends every override from its current color toward the target by t over
            // the transition time. For example, with a 1 s transition at t = 0.5, a graphic moves
            // half of the remaining distance.
            while (t < transitionTime)
            {
                SetColorOverride(targetColor, t, transitionTime);
                yield return null;
                t += Time.deltaTime;
            }
        }

        private void SetColorOverride(Color targetColor, float time, float transitionTime)
        {
            for (int i = 0; i < m_ColorOverrides.Count; i++)
            {
                Color color = m_ColorOverrides[i].color;
                Color newColor = Color.Lerp(color, targetColor, time / transitionTime);

                m_ColorOverrides[i].color = newColor;
            }
        }

        IEnumerator Co_ChangeColor(Color srcColor, Color targetColor)
        {
            float transitionTime = Singleton<ViewGlobalParams>.GetInstance().Params.UIParams.UIColorTransitionTime;

            float t = 0;
            while (t < transitionTime)
            {
                Color color = Color.Lerp(srcColor, targetColor, t / transitionTime);
                SetColor(color);
                yield return null;
                t += Time.deltaTime;
            }
            // After the loop, the exact target color is set, m_Coroutine is cleared, and the pause
            // begun in HandleTurnStarted is ended.
            SetColor(targetColor);
            m_Coroutine = null;
            Singleton<GameRunner>.GetInstance().UnPause();
        }

        private List<Graphic> FindAllObjectsToHighlight(string[] objectsToHighlight)
        {
            List<Graphic> coloredObjects = new List<Graphic>();

            for (int i = 0; i < objectsToHighlight.Length; i++)
            {
                string objectToFind = objectsToHighlight[i];
                // Names are paths relative to the HUD. Names that are not found, or are found
                // without a Graphic, are dropped silently.
                Transform foundObject = m_GameHUD.transform.Find(objectToFind);
                if (foundObject != null)
                {
                    Graphic objectToHighlightColorOf = foundObject.GetComponent<Graphic>();
                    if (objectToHighlightColorOf != null)
                    {
                        coloredObjects.Add(objectToHighlightColorOf);
                    }
                }
            }
            return coloredObjects;
        }

        public void SetColorOverrides(string[] objectsToHighlight)
        {

            List<Graphic> coloredObjects = FindAllObjectsToHighlight(objectsToHighlight);

            for (int i = 0; i < coloredObjects.Count; i++)
            {
                // AddUnique keeps a graphic from being listed twice when highlights are requested
                // again.
                m_ColorOverrides.AddUnique(coloredObjects[i]);
            }
        }

        public void ReleaseAllColorOverrides()
        {
            // Clearing first and then calling Refresh returns the former overrides to player 0's
            // color along with the rest of the HUD.
            m_ColorOverrides.Clear();
            Refresh();
        }

        private void SetColor(Color color)
        {
            for (int i = 0; i < m_GraphicsToChangeColor.Count; i++)
            {
                // Override graphics and null entries are skipped, so tutorial highlights keep
                // their color through turn fades.
                if (m_ColorOverrides.Contains(m_GraphicsToChangeColor[i])) continue;
                if (m_GraphicsToChangeColor[i] == null) continue;
                Graphic graphic = m_GraphicsToChangeColor[i];
                Color graphicColor = color;

                if (m_ColorOverrides.Contains(graphic))
                {
                    graphicColor = m_TutorialColor;
                }
                m_GraphicsToChangeColor[i].color = graphicColor;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            m_EventBinder.UnBindAll();
        }

        private void Update()
        {
            // The label is rebuilt every frame rather than only on turn events.
            UpdateCurrentPlayerLabel();
        }
    }
}
