/*
 * Holds only the control schema that one controller uses.
 */
using UnityEngine;

namespace Zalronex.Core
{
    public struct Controller
    {
        public EControllSchema Schema;
    }
}
