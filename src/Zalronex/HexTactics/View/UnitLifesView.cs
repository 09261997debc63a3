/*
 * Shows a unit's health as a blend shape on a skinned mesh, colored for the unit's owner, and
 * animates toward the new value over several frames after each ShowLifes call.
 */
namespace Zalronex.HexTactics.View
{
    using Zalronex.Core;
    using Zalronex.HexTactics.Core;
    using UnityEngine;

    public class UnitLifesView : MonoBehaviour
    {
        private const float ANIMATION_TIME = .25f;

        [SerializeField]
        private SkinnedMeshRenderer m_LifesRenderer;

        private float m_WantedWeight;

        private bool m_IsDirty = true;

        public void ShowLifes(Unit unit)
        {
            var lifes = 0;

            if (unit != null)
            {
                lifes = unit.Health;

                var color = Singleton<ViewGlobalParams>.GetInstance().Params.LocationViewParams.LocationDetailsColorForPlayer[unit.Owner.PlayerId];

                this.SetColor(color);
            }

            m_IsDirty = true;
            // Each life past the first adds 25 weight: 1 life gives 0, 3 lives give 50, and a null
            // unit gives -25.
            m_WantedWeight = ((lifes - 1) * 25);
        }

        public void SetColor(Color color)
        {
            var materials = m_LifesRenderer.materials;

            for (int i = 0; i < materials.Length; i++)
            {
                materials[i].color = color;
            }

            m_LifesRenderer.materials = materials;
        }

        private void Update()
        {
            if (m_IsDirty == false)
                return;

            // About 400 weight units per second, so a change from 0 to 100 takes a quarter second.
            var updateSpeed = Time.deltaTime * (100 / ANIMATION_TIME);
            var currWeight = m_LifesRenderer.GetBlendShapeWeight(0);
            currWeight = Mathf.MoveTowards(currWeight, m_WantedWeight, updateSpeed);
            m_LifesRenderer.SetBlendShapeWeight(0, currWeight);

            // Updates stop once the target is reached exactly, which MoveTowards guarantees.
            m_IsDirty = (currWeight == m_WantedWeight) == false;
        }
    }

}
