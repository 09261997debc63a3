/*
 * Controls the edge and marker materials of one side of a hex tile. It colors them for a player,
 * in a neutral details color, or in the tile's default color when hidden. Both material indices
 * default to -1, meaning that side has no such material, and the private SetColor skips any absent
 * one. The static FindFaceForNeighbour picks which side points at a given neighbour tile.
 */
using UnityEngine;

namespace Zalronex.HexTactics.View
{
    public class LocationAppereanceFace : MonoBehaviour
    {
        public bool IsHidden { get; private set; }

        [SerializeField]
        int m_EdgeMaterialIndex = -1;
        [SerializeField]
        int m_MarkerMaterialIndex = -1;

        Material m_EdgeMaterial;
        Material m_MarkerMaterial;

        BaseLocationAppereance m_Owner;

        public void Init(BaseLocationAppereance owner)
        {
            m_Owner = owner;

            // Init must run before any coloring, since the materials are read here from the
            // owner's renderer.
            if(m_EdgeMaterialIndex != -1)
            {
            m_EdgeMaterial = m_Owner.Renderer.materials[m_EdgeMaterialIndex];
            }
            if(m_MarkerMaterialIndex != -1)
            {
                m_MarkerMaterial = m_Owner.Renderer.materials[m_MarkerMaterialIndex];
            }
            // A new face starts shown in the neutral details color.
            SetColor(-1);
        }

        public void SetColor(int playerId)
        {
            IsHidden = false;
            Color color;
            // -1 means no player and selects the neutral details color; any other id indexes the
            // per-player color list.
            if(playerId == -1)
            {
                color = ViewGlobalParams.GetInstance().Params.LocationViewParams.LocationDetailsColor;
            }
            else
            {
                color = ViewGlobalParams.GetInstance().Params.LocationViewParams.LocationDetailsColorForPlayer[playerId];
            }

            SetColor(color, m_EdgeMaterial);
            SetColor(color, m_MarkerMaterial);
        }

        void SetColor(Color color, Material material)
        {
            if(material != null)
            {
                material.color = color;
            }
        }

        public void Hide()
        {
            // IsHidden is cleared again only by SetColor(int), not by SetColor(Color).
            IsHidden = true;
            Color color = ViewGlobalParams.GetInstance().Params.LocationViewParams.LocationDefaultColor;
            SetColor(color, m_EdgeMaterial);
            SetColor(color, m_MarkerMaterial);
        }

        /// <summary>
        /// Repaints without touching IsHidden, so a hidden face can follow the tile color and still
        /// count as hidden.
        /// </summary>
        public void SetColor(Color color)
        {
            SetColor(color, m_EdgeMaterial);
            SetColor(color, m_MarkerMaterial);
        }

        /// <summary>
        /// Returns the face whose position is nearest the neighbour by squared distance, keeping
        /// the first one on ties because the test is strictly less; an empty array gives null.
        /// </summary>
        public static LocationAppereanceFace FindFaceForNeighbour(LocationAppereanceFace[] faces, LocationView neighbour)
        {
            Vector3 pos = neighbour.transform.position;
            LocationAppereanceFace best = null;
            float lenght = 0;
            for(int i = 0; i < faces.Length; i++)
            {
                Vector3 p = faces[i].transform.position;

                float diff = (p - pos).sqrMagnitude;
                if(best == null || diff < lenght)
                {
                    best = faces[i];
                    lenght = diff;
                }
            }

            return best;
        }
    }
}
