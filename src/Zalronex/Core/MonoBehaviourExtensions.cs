using System.Collections;
using UnityEngine;

namespace Zalronex.Core
{
    // Collection of various extensions to MonoBehaviour that might be needed across all projects - feel free to append this
    public static class MonoBehaviourExtensions
    {
        /// <summary>
        /// The coroutine runs on the given behaviour, so disabling or destroying it cancels the
        /// callback.
        /// </summary>
        public static void InvokeNextFrame(this MonoBehaviour mb, System.Action callback)
        {
            mb.StartCoroutine(Co_WaitOneFrame(callback));
        }

        private static IEnumerator Co_WaitOneFrame(System.Action callback)
        {
            // Yielding null resumes on the next frame.
            yield return null;
            callback.Invoke();
        }

        // Scans MonopBehaviour transform tree starting from the same case, then proceeding to childrens
        // returns null if no trasform with provided name was found in the childrens
        public static Transform RecursiveFind(this Transform transform, string name)
        {
            return RecursiveFindImpl(transform, name);
        }

        // Helper implementation
        private static Transform RecursiveFindImpl(Transform transform, string name)
        {
            // Scan local transform
            foreach (Transform child in transform)
            {
                // Depth-first: a child's whole subtree is searched before its next sibling, and
                // the starting transform's own name is never checked.
                if (child.name == name)
                    return child;

                var ret = RecursiveFindImpl(child, name);
                if (ret != null)
                    return ret;
            }

            // Nothing was found
            return null;
        }
    }
}
