/*
 * Collects the best-scoring candidate moves found by AI search and picks one of them at random.
 * AddResult keeps only results whose score matches or beats the best seen so far. Each kept result
 * is wrapped in a new ThinkingResult whose Choice is the move just tried and whose Next is the
 * result passed in, so a stored entry heads a chain of steps. A strictly better score discards
 * every earlier entry. ClearPlansToExpand resets the list and score before a fresh search, and
 * StartingStep returns a random stored entry, or null if none was added.
 */
using System;
using System.Collections.Generic;
using Zalronex.HexTactics.Core;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core
{
    /// <summary>
    /// One link in a plan: the choice taken, the score reached, and the step that follows it.
    /// </summary>
    public class ThinkingResult
    {
        public TurnChoice Choice;
        public float Result;
        public ThinkingResult Next;
    }

    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class ExecutionPlan
    {
        /// <summary>
        /// Caps only equally scored entries; a better score clears the list first.
        /// </summary>
        const int MAX_RESULTS = 10;
        List<ThinkingResult> m_Results = new List<ThinkingResult>(MAX_RESULTS);
        /// <summary>
        /// Results scoring below this are never recorded; a result scoring exactly this counts as a
        /// tie.
        /// </summary>
        const float INIT_SCORE_VALUE = -10000;
        float m_CurrentBestScore = INIT_SCORE_VALUE;
        Random m_Random = new Random();

        public ExecutionPlan()
        {

        }

        public ThinkingResult StartingStep()
        {
            if (m_Results.Count == 0)
            {
                return null;
            }
            else if (m_Results.Count == 1)
            {
                return m_Results[0];
            }
            else
            {
                int index = m_Random.Next(0, m_Results.Count);
                return m_Results[index];
            }
        }

        public void AddResult(ThinkingResult result, TurnChoice choice)
        {
            if (result == null || result.Result < m_CurrentBestScore)
            {
                return;
            }

            // A tie is appended while fewer than MAX_RESULTS entries are stored, so an eleventh
            // tie is dropped.
            if (result.Result == m_CurrentBestScore)
            {
                if (m_Results.Count >= MAX_RESULTS)
                {
                    return;
                }
                result = new ThinkingResult
                {
                    Choice = choice,
                    Next = result,
                    Result = result.Result,
                };
                m_Results.Add(result);
            }
            // The wrapped tie above keeps the same score, so this branch runs only for a strictly
            // better result.
            if (result.Result > m_CurrentBestScore)
            {
                m_Results.Clear();
                m_CurrentBestScore = result.Result;

                result = new ThinkingResult 
                {
                    Choice = choice,
                    Next = result,
                    Result = result.Result,
                };
                m_Results.Add(result);
            }
        }

        public void ClearPlansToExpand()
        {
            m_Results.Clear();
            m_CurrentBestScore = INIT_SCORE_VALUE;
        }
    }
}
