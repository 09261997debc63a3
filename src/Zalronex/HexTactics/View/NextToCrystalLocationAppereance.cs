/*
 * Tile appearance for locations beside a crystal: it tints a details material with the occupying
 * unit's player color and owns a set of faces, one per side. All faces start hidden, and while
 * hidden they are repainted with the eased main color so they blend into the tile. They keep
 * blending until another component colors one for a player through Faces.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;

namespace Zalronex.HexTactics.View
{
    public class NextToCrystalLocationAppereance : BaseLocationAppereance
    {
        [SerializeField]
        int m_DetailsMaterialIndex;

        [SerializeField]
        LocationAppereanceFace[] m_Faces;
        /// <summary>
        /// Exposed so a neighbouring crystal tile can find and color the face that points back at
        /// it.
        /// </summary>
        public LocationAppereanceFace[] Faces { get { return m_Faces; } }

        Material m_DetailsMaterial;

        public override void InitAppereance(LocationView location, Game game)
        {
            base.InitAppereance(location, game);

            m_DetailsMaterial = m_Renderer.materials[m_DetailsMaterialIndex];
            UnitRemoved();

            System.Array.ForEach(m_Faces, f =>
            {
                f.Init(this);
                // Init shows the face in the neutral color, so Hide must follow to start it
                // blended into the tile.
                f.Hide();
            });
        }

        public override void PawnAdded(BasePawn pawn)
        {
            base.PawnAdded(pawn);

            Unit unit = pawn as Unit;
            if(unit == null)
            {
                return;
            }

            int playerId = unit.Owner.PlayerId;
            Color colorDetails = ViewGlobalParams.GetInstance().Params.LocationViewParams.LocationDetailsColorForPlayer[playerId];
            m_DetailsMaterial.color = colorDetails;
        }

        public override void UnitRemoved()
        {
            base.UnitRemoved();
            Color defaultDetailsColor = ViewGlobalParams.GetInstance().Params.LocationViewParams.LocationDetailsColor;
            m_DetailsMaterial.color = defaultDetailsColor;
        }

        protected override void ApplyMainColor(Color color)
        {
            base.ApplyMainColor(color);

            // Only hidden faces follow the main color; faces set to a player color keep it.
            System.Array.ForEach(m_Faces, f =>
            {
                if(f.IsHidden)
                {
                    f.SetColor(color);
                }
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Destroy(m_DetailsMaterial);
        }
    }
}
