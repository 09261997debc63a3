/*
 * Compares the agent's distance to a Transform stored on its BlackBoard against m_Distance using
 * m_Relation. CheckCondition returns false when the entry is missing, and m_Invert would turn that
 * into true.
 */
using Cubic.Core;
using UnityEngine;

namespace Zalronex.Core.AI
{
    [BehTreeInfo("Distance To Transform", "Core/Conditions", true)]
    public class DistanceToTransformBTCondition : ConditionBTDecorator
    {
        [UnityEngine.SerializeField]
        private string m_BBEntryName = null;

        [UnityEngine.SerializeField]
        private EValueRelation m_Relation;

        [UnityEngine.SerializeField]
        private float m_Distance = 0.0f;

        //--

        protected override bool CheckCondition()
        {
            // Both sides are compared squared to avoid a square root: a distance of 3 becomes 9
            // and is compared with the squared length of the offset.
            float distTest = m_Distance * m_Distance;

            Transform bbTransform = m_OwnerTree.Owner.BlackBoard.GetEntry<Transform>(m_BBEntryName);
            if (bbTransform == null)
            {
                return false;
            }

            Transform t = m_OwnerTree.Owner.transform;
            Vector3 diff = bbTransform.position - t.position;

            return m_Relation.Compare(diff.sqrMagnitude, distTest);
        }
    }
}
