/*
 * Links the game's player actions to their on-screen action views by index, and can make those
 * views re-enable.
 */
using UnityEngine;
using Zalronex.Core;
using UnityEngine.UI;
using Zalronex.HexTactics.Core;
using System;

namespace Zalronex.HexTactics.View
{
    public class PlayerActionsView : MonoBehaviour
    {
        [SerializeField] private ActionView[] m_ActionsView;

        public void Refresh()
        {
            for (int i = 0; i < m_ActionsView.Length; i++)
            {
                m_ActionsView[i].gameObject.SetActive(false);
                // Turning each view off and then on again reruns its OnDisable and OnEnable.
                m_ActionsView[i].gameObject.SetActive(true);
            }
        }

        public void InitView(Game game)
        {
            PlayerActionsManager actionsManager = game.PlayerActionsManager;

            BaseActionData[] allActions = actionsManager.Actions;
            // m_ActionsView needs at least as many entries as the manager has actions. Action i
            // goes to view i.
            for (int i = 0; i < allActions.Length; i++) {
                m_ActionsView[i].InitAction(game, allActions[i].Impl.Action);
            }
        }
    }
}
