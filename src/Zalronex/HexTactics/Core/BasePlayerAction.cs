/*
 * Base for a player action: subclasses supply the move itself and the targets to offer, while
 * Execute wraps the shared bookkeeping. A successful ExecuteImpl is counted in game stats and
 * reported to the actions manager. Usually a deactivation of the acting unit is then queued.
 */
using System.Collections.Generic;
using Zalronex.HexTactics.Core.Commands;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public abstract class BasePlayerAction
    {
        protected Game m_Game;
        protected bool m_DisableUnit;
        protected PlayerActionsManager m_ActionsManager;

        public EPlayerAction Action { get; private set; }

        public BasePlayerAction(Game game, PlayerActionsManager actionsManager, EPlayerAction action, bool disableUnit = true)
        {
            m_Game = game;
            Action = action;
            m_DisableUnit = disableUnit;
            m_ActionsManager = actionsManager;
        }

        /// <summary>
        /// Returns false with no stats, no usage mark and no deactivation when ExecuteImpl refuses
        /// the move.
        /// </summary>
        public bool Execute(Unit src, Location dst)
        {
            if (!ExecuteImpl(src, dst))
            {
                return false;
            }

            GameStats.AddAction(src.Owner.PlayerId, m_Game);
            m_ActionsManager.ActionWasUsed(Action);

            // Units at Unit.MAX_LEVEL stay active, and so does every unit when disableUnit was
            // passed as false.
            if (m_DisableUnit && src.Level < Unit.MAX_LEVEL)
            {
                m_Game.CommandsManager.PushCommand(SetUnitActiveCommand.GetInstance(src, false));
            }

            return true;
        }

        protected abstract bool ExecuteImpl(Unit src, Location dst);
        public abstract void CollectTargets(List<TurnChoice> choices, Game game, Unit user);
    }
}
