/*
 * Toggles the tutorial's bottom OK button through show and hide events. Init binds both events on
 * every GameEvent from the GameRunner and then starts the button hidden. Each handler only changes
 * this GameObject's active state.
 */
using UnityEngine;

using Zalronex.HexTactics.Core;
using Zalronex.Core;
using Zalronex.HexTactics.Visuals;
using Zalronex.HexTactics.View;


public class TutorialInfoBottomOkButton : MonoBehaviour
{
    private EventBinder m_EventBinder = new EventBinder();

    public void Init(Game game)
    {
        GameRunner gameRunner = Singleton<GameRunner>.GetInstance();

        foreach (GameEvent gameEvent in gameRunner.gameEvents)
        {
            m_EventBinder.Bind(gameEvent.OnTutorialInfoBottomOkButtonShow, delegate (GameEvent pl) {
                SetVisibility(true);
            });

            m_EventBinder.Bind(gameEvent.OnTutorialInfoBottomOkButtonHide, delegate (GameEvent pl) {
                SetVisibility(false);
            });
        }

        SetVisibility(false);
    }

    private void SetVisibility(bool visibility)
    {
        this.gameObject.SetActive(visibility);
    }
}
