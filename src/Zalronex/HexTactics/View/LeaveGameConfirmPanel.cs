/*
 * A confirmation dialog opened during a match. It pauses the game and turns input off while shown,
 * then either leaves to the menu, restarts, or resumes.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.Core.UI;
using System;

namespace Zalronex.HexTactics.View
{
    public class LeaveGameConfirmPanel : UIPanel
    {
        public Event OnLeaveRequested = new Event();

        private EventBinder binder;
        private static Action co;

        public new Event<GameRunnerSettings> OnRestartRequested = new Event<GameRunnerSettings>();
        
        private void Start()
        {
            Singleton<GlobalGameController>.GetInstance().InjectRestartEvent(this);
        }

        public override void Show(Action<UIPanel> callback = null)
        {
            base.Show(callback);

            // A fresh binder on each Show, after clearing the old one, keeps exactly one leave
            // handler bound however often the dialog opens.
            if (binder != null)
            {
                binder.UnBindAll();
            }

            binder = new EventBinder();

            binder.Bind(OnLeaveRequested, () =>
            {
                Singleton<GlobalGameController>.GetInstance().BackToMenuFromGame();
            });

            Singleton<InputManager>.GetInstance().Deactivate();
            Singleton<GlobalGameController>.GetInstance().m_GamePaused = true;
        }

        public void UI_Cancel()
        {
            // Assumes Show ran first, because binder is null until then.
            binder.UnBindAll();
            Singleton<GlobalGameController>.GetInstance().m_GamePaused = false;
            Hide(true);
        }

        public void UI_LeaveGame()
        {
            // Saved while the world is still open, so Continue can bring this match back.
            GameSaver.SaveGameState();
            // Invoked before UnBindAll, because unbinding removes the handler that returns to the
            // menu.
            OnLeaveRequested.Invoke();
            binder.UnBindAll();
            // Leave and restart both drop the tutorial color overrides and clear the pause flag
            // before hiding.
            Singleton<PlayerActivationView>.GetInstance().ReleaseAllColorOverrides();
            Singleton<GlobalGameController>.GetInstance().m_GamePaused = false;
            Hide(true);
        }

        public void UI_RestartGame()
        {
            OnRestartRequested.Invoke(GameRunner.s_Settings);
            binder.UnBindAll();
            Singleton<PlayerActivationView>.GetInstance().ReleaseAllColorOverrides();
            Singleton<GlobalGameController>.GetInstance().m_GamePaused = false;
            Hide(true);
        }
        protected override void OnHidden()
        {
            base.OnHidden();
            // Input comes back only when hiding finishes, not at the moment a button is pressed.
            Singleton<InputManager>.GetInstance().Activate();
        }
    }
}
