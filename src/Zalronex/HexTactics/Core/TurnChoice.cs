/*
 * A small mutable record of one turn choice (source unit, target and action) that is recycled
 * through a static pool to avoid allocations. GetInstance pops the last pooled object, or
 * allocates one when the pool is empty, and Release puts objects back. A released choice can be
 * handed out again by the next GetInstance, so callers stop using a choice once they release it.
 */
namespace Zalronex.HexTactics.Core
{
    using System.Collections.Generic;
    using UnityEngine;
    using Unity.IL2CPP.CompilerServices;
    
    
    /// <summary>
    /// In IL2CPP builds, this class is generated without null checks, array bounds checks or
    /// divide-by-zero checks.
    /// </summary>
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class TurnChoice
    {
        private TurnChoice()
        {
        }

    
        public int SourceUnit { get; set; }
        public int Target { get; set; }
        public EPlayerAction Action { get; set; } //Currently all actions are singl click and instant

        
        //Used for time critical operations, ie. when AI is weighting choices...
        private static List<TurnChoice> s_Pool = new List<TurnChoice>(1000);

        public static TurnChoice GetInstance(int srcUnit, int target, EPlayerAction action)
        {
            if (s_Pool.Count == 0)
            {
                return new TurnChoice { SourceUnit = srcUnit, Target = target, Action = action };
            }

            int lastIndex = s_Pool.Count - 1;
            TurnChoice last = s_Pool[lastIndex];
            s_Pool.RemoveAt(lastIndex);

            // Null entries, such as those from releasing a list that contains nulls, are dropped,
            // and the next entry is tried.
            if (last == null)
            {
                return GetInstance(srcUnit, target, action);
            }
            else
            {
                last.SourceUnit = srcUnit;
                last.Target = target;
                last.Action = action;

                return last;
            }
        }


        public static TurnChoice Clone(TurnChoice src)
        {
            if (src == null) { return null; }

            // The copy also comes from the pool, so it is a separate object from src.
            return GetInstance(src.SourceUnit, src.Target, src.Action);
        }

        public void Release()
        {
            s_Pool.Add(this);
        }

        public static void Release(List<TurnChoice> choices)
        {
            if (choices == null) { return; }

            s_Pool.AddRange(choices);
        }
    }
}
