/*
 * Wraps the generic UI manager so panels are addressed by EPanelId, whose name is passed as the
 * string id, and treats the blackout panel as the loading screen.
 */
namespace Zalronex.HexTactics.View
{
    using Zalronex.Core;
    using Zalronex.Core.UI;
    using System;
    using UnityEngine;

    public class HTUIManager : UIManager 
    {
        public void ShowPanel(EPanelId panelId, Action<UIPanel> callback = null)
        {
            base.ShowPanel( panelId.ToString(), callback);
        }

        public void HidePanel(EPanelId panelId, bool instant = false, Action<UIPanel> callback = null)
        {
            base.HidePanel(panelId.ToString(), instant, callback);
        }

        public static HTUIManager GetHTInstance()
        {
            // Returns null if the registered UIManager singleton is not an HTUIManager.
            return Singleton<UIManager>.GetInstance() as HTUIManager;
        }

        public void ShowLoadingScreen(Action<UIPanel> callback = null)
        {
            ShowPanel(EPanelId.BlackOutUIPanel, callback);
        }

        public void HideLoadingScreen(Action<UIPanel> callback = null)
        {
            HidePanel(EPanelId.BlackOutUIPanel, false, callback);
        }
    }

}
