/*
 * Runs an arbitrary callback as a command, so plain code can be queued alongside game commands.
 * Instances come from a static pool shared by every game.
 */
using System;
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class CallDelegateCommand : BaseCommand
    {
        private Action m_Callback;

        private static List<CallDelegateCommand> s_Pool = new List<CallDelegateCommand>();

        private CallDelegateCommand(Action callback)
        {
            m_Callback = callback;
        }

        public override void Execute(Game game)
        {
            m_Callback();
        }

        /// <summary>
        /// Reuses the most recently released instance and overwrites its callback; only an empty
        /// pool allocates. A pooled instance holds its old callback until it is reused this way.
        /// </summary>
        public static CallDelegateCommand GetInstance(Action callback)
        {
            if (s_Pool.Count == 0)
            {
                return new CallDelegateCommand(callback);
            }

            int i = s_Pool.Count - 1;
            var instance = s_Pool[i];
            instance.m_Callback = callback;
            s_Pool.RemoveAt(i);
            return instance;
        }

        public override void ReleaseInstance()
        {
            s_Pool.Add(this);
        }
    }
}
