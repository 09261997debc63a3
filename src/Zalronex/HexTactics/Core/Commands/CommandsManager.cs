using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core.Commands
{
    // Command queue, processed one command per update
    // For fluency you can implement your api as chain of the commands: CommandsManager.PushCommand(CreateCommand).PushCommand(EndCommand)
    // Each command is temporary, and you should not keep any references to them, as they will return to command pool. When you call or
    // AutoCommand.GetInstance(), treat it as uninitialized. As second command will return the same object as first.
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class CommandsManager
    {
        private Game                    m_Game;
        /// <summary>
        /// First in, first out, so pushed command chains run in the order they were built.
        /// </summary>
        private Queue<BaseCommand>      m_CommandsQueue = new Queue<BaseCommand>();            // Collection of commands, will preserve command order

        // Constructor
        public CommandsManager(Game game)
        {
            m_Game = game;
        }

        // Pushes command to queue so it will execute as soon as command manager thinks-processes it
        public CommandsManager PushCommand(BaseCommand command)
        {
            // Returning this allows chained pushes.
            m_CommandsQueue.Enqueue(command);
            return this;
        }

        // Updates ingame command processor
        public void Update()
        {
            // Process commands if required
            if (m_CommandsQueue.Count > 0)
            {
                // One command per call spreads a turn's work over several frames.
                var command = m_CommandsQueue.Dequeue();
                command.Execute(m_Game);
                // Released right after running; a command must not be referenced once it has
                // executed.
                command.ReleaseInstance();
            }
        }

        // Empties queue
        public void Clear()
        {
            // Cleared commands are not released back to their pools, so new instances are made
            // later.
            m_CommandsQueue.Clear();
        }

        // Executes all queued commands in synchronous mode
        public void ExecuteAll()
        {
            // Process commands if required
            while (m_CommandsQueue.Count > 0)
            {
                // Commands pushed while this runs are also run before it returns.
                var command = m_CommandsQueue.Dequeue();
                command.Execute(m_Game);
                command.ReleaseInstance();
            }
        }
    }
}
