/*
 * Connects a core player controller to a scene-side UnityPlayerControllerImpl. Initialize claims
 * the next free implementation from UnityPlayersController and subscribes to turn starts;
 * RequestTurnChoice then forwards each turn's choices to it, so Initialize must run first.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;

namespace Zalronex.HexTactics.View
{
    /// <summary>
    /// Unity part of UnityPlayerController
    /// </summary>
    public class UnityPlayerController : BasePlayerController
    {
        protected UnityPlayerControllerImpl m_UnityPlayerControllerImpl;

        /// <summary>
        /// Activate controllers
        /// </summary>
        public virtual void Initialize()
        {
            // GetNextController returns null once every pooled implementation is assigned.
            m_UnityPlayerControllerImpl = UnityPlayersController.GetInstance().GetNextController();
            m_UnityPlayerControllerImpl.Initialize(this);

            GameRunner.GetInstance().Game.Events.OnTurnStarted.Bind(HandleTurnStarted);
        }

        protected void HandleTurnStarted(Player player)
        {
            // Turns started by other players are ignored.
            if (player.PlayerId != Player.PlayerId)
            {
                return;
            }
        }

        public override void RequestTurnChoice(List<TurnChoice> choices)
        {
            m_UnityPlayerControllerImpl.RequestTurnChoice(choices);
        }
        public UnityPlayerControllerImpl UnityPlayerControllerImpl { get { return m_UnityPlayerControllerImpl; } }
    }
}
