/*
 * Decorator that gates activation on CheckCondition, which subclasses implement. The child's own
 * IfCanActivate is checked first, and m_Invert flips only the condition result.
 */
using Zalronex.Core;

namespace Zalronex.Core.AI
{
    public abstract class ConditionBTDecorator : BaseBTDecorator
    {
        [UnityEngine.SerializeField]
        private bool m_Invert = false;

        public override bool IfCanActivate()
        {
            if (!base.IfCanActivate()) { return false; }

            bool res = CheckCondition();
            if (m_Invert)
            {
                res = !res;
            }

            return res;
        }

        protected abstract bool CheckCondition();
    }
}
