using System;

namespace Zalronex.Core.StateMachine
{
    // Basic State realisation that can be used both as base for complicated states and as separate primitive state
    // Encapsulates internal logic so its generic enough to fit many purposes like AIStates, UIStates and etc
    public class BaseState<T> where T : struct, IConvertible, IComparable
    {
        // Unique state identifier
        public T StateId { get; private set; }
        // State machine instance hat owns this state
        public BaseStateMachine<T> Owner { get; set; }

        // Constructor
        public BaseState(T stateId)
        {
            // The id is fixed for the lifetime of the state; the machine finds states by comparing
            // it.
            StateId = stateId;
        }

        // Route for enterence callback
        public virtual void OnEnter()
        {
        }
        // Route for leave callback
        public virtual void OnLeave()
        {
        }
    }
}
