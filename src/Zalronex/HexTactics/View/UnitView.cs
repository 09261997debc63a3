/*
 * Keeps a unit's 3D model in step with its game state. SetupForPawn binds to the unit's state
 * changes and to unit moves. Each update animates a level blend shape, swaps the second material
 * for the active or inactive one, and at max level shows lives on the parent location's view.
 * Moves of this unit are passed to the fly controller, and bindings are released on destroy.
 */
namespace Zalronex.HexTactics.View
{
    using Zalronex.Core;
    using Zalronex.HexTactics.Core;
    using Zalronex.HexTactics.SO;
    using System.Collections.Generic;
    using System.Collections;
    using UnityEngine;

    public class UnitView : BasePawnView
    {
        private const float ANIMATION_TIME = .5f;

        [SerializeField]
        private SkinnedMeshRenderer m_MeshRenderer;

        [SerializeField]
        private Material m_ActiveMaterial;

        [SerializeField]
        private Material m_NotActiveMaterial;

        [SerializeField]
        private FlyController m_FlyController;

        private Unit m_Unit;

        private EventBinder m_EventBinder = new EventBinder();

        private void Awake()
        {
            // Starts at weight 0, so the first level animation runs from zero.
            m_MeshRenderer.SetBlendShapeWeight(0, 0f);
        }

        public override void SetupForPawn(BasePawn pawn)
        {
            base.SetupForPawn(pawn);

            // The pawn must be a Unit, because the next lines use it without a null check.
            m_Unit = pawn as Unit;

            m_EventBinder.Bind<Unit>(m_Unit.OnUnitStateChanged, this.UpdateView);
            // Unit moves are reported game-wide, so HandleUnitMoved filters them down to this
            // unit.
            m_EventBinder.Bind<Unit, Location>(GameRunner.GetInstance().Game.Events.OnUnitMoved, this.HandleUnitMoved);

            this.UpdateView(m_Unit);
        }

        private void HandleUnitMoved(Unit unit, Location location)
        {
            if (unit != m_Unit)
                return;

            m_FlyController.MoveTo(location);
        }

        private void UpdateView(Unit unit)
        {
            this.UpdateLevel();
            this.UpdateActive();
            this.UpdateLifes();

            if (unit.IfCanMove)
            {
                m_FlyController.StartFly();
            }
        }

        private void UpdateLifes()
        {
            // Lives are shown only for units at Unit.MAX_LEVEL.
            if (m_Unit.Level != Unit.MAX_LEVEL)
                return;

            m_FlyController.StartFly();

            var locView = this.GetComponentInParent<LocationView>();

            if (locView == null)
                return;

            if (locView.UnitLifesView != null)
            {
                locView.UnitLifesView.ShowLifes(m_Unit);
            }
        }

        private void UpdateActive()
        {
            var mat = m_ActiveMaterial;

            if (m_Unit.IsActive == false)
                mat = m_NotActiveMaterial;

            var materials = m_MeshRenderer.materials;
            
            // The material in slot 1 marks activity, so the renderer needs at least two materials.
            materials[1] = mat;

            m_MeshRenderer.materials = materials;
        }

        private void UpdateLevel()
        {
            // A new coroutine starts on each state change, even if an earlier one is still
            // running.
            StartCoroutine(this.Co_UpdateLevel());
        }

        private IEnumerator Co_UpdateLevel()
        {
            var prevLevel = m_MeshRenderer.GetBlendShapeWeight(0);
            // Each level adds 20 weight; for example, level 3 targets 60.
            var wantedLevel = m_Unit.Level * 20;
            if (prevLevel == wantedLevel)
            {
                yield break;
            }
            float animationTime = 0f;
            while (animationTime < ANIMATION_TIME)
            {
                float lerp = animationTime / ANIMATION_TIME;
                lerp = Mathf.Lerp(prevLevel, wantedLevel, lerp);
                m_MeshRenderer.SetBlendShapeWeight(0, lerp);
                yield return null;
                animationTime += Time.deltaTime;
            }

            // The loop ends before reaching the exact target, so the final weight is set
            // explicitly.
            m_MeshRenderer.SetBlendShapeWeight(0, wantedLevel);
        }

        private void OnDestroy()
        {
            m_EventBinder.UnBindAll();
        }
    }

}
