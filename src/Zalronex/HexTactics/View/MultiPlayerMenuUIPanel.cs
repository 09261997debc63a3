/*
 * Multiplayer menu panel with a single action: UI_Cancel raises OnCalcelWaitingRequested for its
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Zalronex.Core;
using Zalronex.Core.UI;
namespace Zalronex.HexTactics.View
{
    public class MultiPlayerMenuUIPanel : UIPanel
    {

        public Event OnCalcelWaitingRequested = new Event();


        public void UI_Cancel()
        {
            this.OnCalcelWaitingRequested.Invoke();
        }
    }
}
