/*
 * Extends the base tile appearance with a details material tinted in the color of the player whose
 * unit stands on the tile. InitAppereance calls UnitRemoved so the details start in the neutral
 * color. PawnAdded switches them to the owner's color, but only for units, and OnDestroy also
 * destroys the details material.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;

namespace Zalronex.HexTactics.View
{
    public class DefaultLocationAppereance : BaseLocationAppereance
    {
        [SerializeField]
        int m_DetailsMaterialIndex;
        Material m_DetailsMaterial;

        public override void InitAppereance(LocationView location, Game game)
        {
            base.InitAppereance(location, game);

            m_DetailsMaterial = m_Renderer.materials[m_DetailsMaterialIndex];
            UnitRemoved();
        }

        public override void PawnAdded(BasePawn pawn)
        {
            base.PawnAdded(pawn);

            Unit unit = pawn as Unit;
            // Non-unit pawns leave the details color unchanged.
            if(unit == null)
            {
                return;
            }

            int playerId = unit.Owner.PlayerId;
            // The owner's PlayerId is used directly as the index into the per-player color list.
            Color colorDetails = ViewGlobalParams.GetInstance().Params.LocationViewParams.LocationDetailsColorForPlayer[playerId];
            m_DetailsMaterial.color = colorDetails;
        }

        public override void UnitRemoved()
        {
            base.UnitRemoved();
            Color defaultDetailsColor = ViewGlobalParams.GetInstance().Params.LocationViewParams.LocationDetailsColor;
            m_DetailsMaterial.color = defaultDetailsColor;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Destroy(m_DetailsMaterial);
        }
    }
}
