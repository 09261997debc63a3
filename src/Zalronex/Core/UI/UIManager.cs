using System.Collections.Generic;
using Zalronex.Core.UI;
using UnityEngine;

namespace Zalronex.Core.UI
{
    // A singleton class. Managing UI is something we do in all project we've been working on.
    // UI manager control the visibility and interactiveness of all UIPanel in the scene.
    public class UIManager : Singleton<UIManager>
    {
        // Just an array of all UI elements in the scene.
        // Not that is for edited time, not runtime.
        [SerializeField] private UIPanel[] m_UIPanels;

        // Speed of which a object will transit from invisible to invisible and vice versa.
        // We don't set this for each UIPanel, because we usually want all of our UI transits in the same speed. 
        [SerializeField] private float m_DefaultVisibilityTransitionTime = 1.0f;
        /// <summary>
        /// Inverted from the time, for example a time of 0.5 s gives a speed of 2 per second.
        /// </summary>
        public float DefaultVisibilityTransitionSpeed => 1.0f / m_DefaultVisibilityTransitionTime;

        // A list of currently active and receiving input.
        // For example, we have MainMenu(level 0) and SettingsMenu(level 1), SettingsMenu will be added to the stack when visible, 
        // and second-highest item in the stack is MainMenu. After SettingsMenu become invisible, it gets removed from the stack and MainMenu becomes the top item.
        // So the top item of the stack is the one receiving player input.
        private List<UIPanel> m_InteractionStack = new List<UIPanel>();

        /// <summary>
        /// Keeps the panel subscriptions so they can all be removed in OnDestroy.
        /// </summary>
        private EventBinder m_EventBinder = new EventBinder();

        protected override void Awake()
        {
            base.Awake();

            for (int i = 0; i < m_UIPanels.Length; i++)
            {
                // Only panels listed in this array leave the stack when they hide.
                m_EventBinder.Bind(m_UIPanels[i].OnBecomeInvisible, HandlePanelBecomeInvisible);
            }
        }

        public void ShowPanel(string panelName, System.Action<UIPanel> callback = null)
        {
            var panel = FindPanel(panelName);
            if (panel != null)
            {
                // The owner must be set before Show because the transition speed is read from it.
                panel.Initialize(this);
                panel.Show(callback);
                // Showing a panel that is already stacked moves it to the top of the stack.
                AddToInteractionStack(panel);
            }
        }

        public void HidePanel(string panelName, bool instant = false, System.Action<UIPanel> callback = null)
        {
            var panel = FindPanel(panelName);
            if (panel != null)
            {
                // Hiding does not touch the stack directly; the panel leaves it through its
                // OnBecomeInvisible event.
                panel.Hide(instant, callback);
            }
        }

        private void RemoveFromInteractionStack(UIPanel panel)
        {
            // Panels that were never stacked, such as non-interactable ones, end here.
            if (!m_InteractionStack.Remove(panel))
                return;

            // Only the focused panel hands focus back; removing a lower panel leaves focus where
            // it is.
            if (panel.HasInteractionFocus)
            {
                // Removed from the stack, but lost the input.
                // Return the input back to the second-highest item if exist
                panel.LostInteractionFocus();
                if (m_InteractionStack.Count > 0)
                {
                    var topPanel = m_InteractionStack[m_InteractionStack.Count - 1];
                    topPanel.GainInteractionFocus();
                }
            }
        }

        private void HandlePanelBecomeInvisible(UIPanel panel)
        {
            RemoveFromInteractionStack(panel);
        }

        /// <summary>
        /// The newest interactable panel always takes focus and the previous top loses it.
        /// </summary>
        private void AddToInteractionStack(UIPanel panel)
        {
            // Ignore uninteractable panel
            if (!panel.IsInteractable)
                return;
            // A panel is stacked once, so one hide takes it off the stack.
            m_InteractionStack.Remove(panel);

            if (m_InteractionStack.Count > 0)
            {
                // A panel received input will automatically lose it.
                // The last applied interactable panel automatically become focused.
                m_InteractionStack[m_InteractionStack.Count - 1].LostInteractionFocus();
            }

            panel.GainInteractionFocus();
            m_InteractionStack.Add(panel);
        }

        private UIPanel FindPanel(string panelName)
        {
            for (int i = 0; i < m_UIPanels.Length; i++)
            {
                // Matched by GameObject name; the first panel with that name is used.
                if (m_UIPanels[i].name == panelName)
                    return m_UIPanels[i];
            }

            return null;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unbinding after base.OnDestroy stops destroyed panels from calling a dead manager.
            m_EventBinder.UnBindAll();
        }
    }
}
