using System;
using System.Collections.Generic;
using Zalronex.Core.StateMachine;

namespace Zalronex.Core.StateMachine
{
    // Basic State machine realisation that can be used for small number of states
    // Essentially state machine maintains the small collection of states and switches between them
    public class BaseStateMachine<T> where T : struct, IConvertible, IComparable
    {
        // Current state
        private BaseState<T> m_CurrentState;
        // Collection of the states belonging to this machine
        private List<BaseState<T>> m_States = new List<BaseState<T>>();

        // Changes the state of this machine
        public void GoToState(T stateId, bool force = false)
        {
            // Linear search by id, suited to the small number of states this machine is meant for.
            for (var a = 0; a < m_States.Count; a++)
            {
                var state = m_States[a];
                // CompareTo is used because the generic constraint offers no equality operator on
                // T.
                if (state.StateId.CompareTo(stateId) == 0)
                {
                    // Stop right here if we already in this state and switch is not forced
                    if (m_CurrentState == state && force == false)
                        return;

                    // Leave current state
                    if (m_CurrentState != null)
                        m_CurrentState.OnLeave();

                    // Switch to next state
                    m_CurrentState = state;
                    // OnLeave of the old state always runs before OnEnter of the new one, and the
                    // current state is set before OnEnter so it can read the machine.
                    m_CurrentState.OnEnter();
                    // The first state with a matching id wins; duplicate ids after it are never
                    // entered.
                    return;
                }
            }

            // State was not found!
            throw new Exception("Can't find state with id " + stateId);
        }

        // Adds new state to collection of the machine
        public void AddState(BaseState<T> state)
        {
            // Ownership is assigned on add so a state can call back into its machine from OnEnter.
            state.Owner = this;
            m_States.Add(state);
        }

        // Tries to find state with provided statetype
        public TState FindState<TState>(T stateId) where TState : BaseState<T>
        {
            for (var a = 0; a < m_States.Count; a++)
            {
                var state = m_States[a];
                if (state.StateId.CompareTo(stateId) == 0)
                {
                    // Returns null both when no id matches and when the matching state is not of
                    // type TState.
                    return state as TState;
                }
            }

            return null;
        }

        // Kills the machine
        public void Shutdown()
        {
            // Leaving the state but keeping the collection lets the machine be started again with
            // GoToState.
            if (m_CurrentState != null)
            {
                m_CurrentState.OnLeave();
                m_CurrentState = null;
            }
        }
    }
}
