using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;

namespace Zalronex.HexTactics.View
{
    public class TurnStateView : MonoBehaviour
    {
        public void InitView(Game game)
        {
        }

        public void UI_Pass()
        {
            // Pass happens only when the active player has a Unity controller; otherwise the click
            // does nothing.
            UnityPlayerControllerImpl unityController = Singleton<GameRunner>.GetInstance().GetActivePlayerUnityController();
            if (unityController != null)
            {
                unityController.Pass();
            }
        }

        public void UI_Cancel()
        {
            // Cancelling is ignored in the tutorial, and, as in UI_Pass, when the active player has no
            // Unity controller. With no GlobalGameController instance, the choice is cleared
            // without the tutorial check.
            if(Singleton<GameRunner>.GetInstance().GetActivePlayerUnityController() == null)
            {
                return;
            }

            if(Singleton<GlobalGameController>.GetInstance())
            {
                if(Singleton<GlobalGameController>.GetInstance().m_IsTutorial)
                {
                    return;
                }

                Singleton<GameRunner>.GetInstance().GetActivePlayerUnityController().ClearChoice();
            }
            else
            {
                Singleton<GameRunner>.GetInstance().GetActivePlayerUnityController().ClearChoice();
            }
        }
    }
}
