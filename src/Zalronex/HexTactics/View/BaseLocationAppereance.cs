/*
 * Keeps one location tile's main material color in step with the tile's state. UpdateMainColor
 * reads the LocationView states and the active player's LocationSelector to choose a target color.
 * UpdateAppereance, run per frame, either blinks the emission through a gradient or eases the
 * material's RGB toward that target. InitAppereance must run first, because it sets the material
 * and LocationView that every other method uses. Subclasses react to pawns through PawnAdded and
 * UnitRemoved, and can redirect color output by overriding ApplyMainColor and ApplyEmissionColor.
 */
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;

namespace Zalronex.HexTactics.View
{
    public class BaseLocationAppereance : MonoBehaviour
    {
        #region consts
        private const float COLOR_CHANGE_SPEED = 2f;
        private const float HIGHLIGHT_BLINK_SPEED = 0.6f;
        #endregion consts

        public Renderer Renderer { get { return m_Renderer; } }

        [SerializeField]
        protected MeshRenderer m_Renderer;

        #region LocationColoring
        [SerializeField]
        int m_MainColorMaterialIndex;
        Material m_MainColorMaterial;
        /// <summary>
        /// Starts empty so OnDestroy has nothing to destroy if InitAppereance never ran.
        /// </summary>
        Material[] m_Materials = new Material[0];

        protected LocationView m_LocationView;
        Color m_WantedMainColor;

        Gradient m_HighlightBlinkGradient;
        float m_HighlightBlinkSpeed;
        float m_CurrentBlinkTime;
        #endregion LocationColoring

        public virtual void InitAppereance(LocationView location, Game game)
        {
            // Renderer.materials hands back per-renderer material instances, which is why this
            // array is destroyed in OnDestroy; m_MainColorMaterialIndex must be a valid index into
            // it.
            m_Materials = m_Renderer.materials;
            m_MainColorMaterial = m_Materials[m_MainColorMaterialIndex];
            m_LocationView = location;
            // The tile begins easing toward the default color until UpdateMainColor picks another.
            m_WantedMainColor = ViewGlobalParams.GetInstance().Params.LocationViewParams.LocationDefaultColor;
        }

        #region Coloring
        public void UpdateMainColor()
        {
            // With no GameRunner or no active player controller there is no LocationSelector to
            // read, so the current target color is kept.
            GameRunner grun = GameRunner.GetInstance();
            if(grun == null)
            {
                return;
            }

            if(grun.GetActivePlayerUnityController() == null)
            {
                return;
            }

            LocationSelector ls = GameRunner.GetInstance().GetActivePlayerUnityController().LocationSelector;

            Color col = ViewGlobalParams.GetInstance().Params.LocationViewParams.LocationDefaultColor;

            // The tutorial indicator overrides every other state: the target is green, and if the
            // tile is also highlighted only the blink settings are taken.
            if(m_LocationView.HasState(LocationView.ELocationState.TutorialIndicator))
            {
                if(m_LocationView.HasState(LocationView.ELocationState.Highlighted))
                {
                    m_HighlightBlinkGradient = ls.HighlightBlinkGradient;
                    m_HighlightBlinkSpeed = ls.HighlightBlinkSpeed;
                }
                col = Color.green;
            }
            else
            {
                // In this branch later checks overwrite earlier ones, so Highlighted beats
                // Selected, which beats Available; a tile that is both Available and Selected gets
                // SelectColor.
                if(m_LocationView.HasState(LocationView.ELocationState.Available))
                {
                    col = ls.AvailableColor;
                }

                if(m_LocationView.HasState(LocationView.ELocationState.Selected))
                {
                    col = ls.SelectColor;
                }

                if(m_LocationView.HasState(LocationView.ELocationState.Highlighted))
                {
                    col = ls.HighlightColor;
                    // The blink gradient and speed are stored only here, so
                    // UpdateHighlightedFieldColor relies on this having run while the tile was
                    // highlighted.
                    m_HighlightBlinkGradient = ls.HighlightBlinkGradient;
                    m_HighlightBlinkSpeed = ls.HighlightBlinkSpeed;
                }
            }

            SetColor(col);
        }

        private void SetColor(Color color)
        {
            m_WantedMainColor = color;
        }

        public virtual void PawnAdded(BasePawn pawn)
        {
        }

        public virtual void UnitRemoved()
        {
        }

        public void UpdateHighlightedFieldColor()
        {
            // Maps elapsed blink time onto the gradient's 0..1 range; with a blink speed of 0.6
            // seconds, 0.3 seconds in evaluates the gradient's midpoint, and the counter wraps to
            // zero once it passes 0.6.
            float time = (m_CurrentBlinkTime / m_HighlightBlinkSpeed);
            ApplyEmissionColor(m_HighlightBlinkGradient.Evaluate(time));

            m_CurrentBlinkTime += Time.deltaTime;
            if(m_CurrentBlinkTime > m_HighlightBlinkSpeed)
            {
                m_CurrentBlinkTime = 0;
            }
        }

        public virtual void UpdateAppereance()
        {
            if(m_LocationView.HasState(LocationView.ELocationState.Highlighted))
            {
                // A highlighted tile blinks only when the active controller's LocationSelected
                // check passes for it or it is also Available; otherwise it falls through to
                // normal easing.
                if(GameRunner.GetInstance().GetActivePlayerUnityController().LocationSelected(m_LocationView, true) || m_LocationView.HasState(LocationView.ELocationState.Available))
                {
                    UpdateHighlightedFieldColor();
                    return;
                }
            }


            Color c = m_MainColorMaterial.color;
            // Once settled on the target with no highlight, availability or selection, the tile
            // only has its glow turned off and skips easing.
            if(c == m_WantedMainColor && !m_LocationView.HasState(LocationView.ELocationState.Highlighted) && !m_LocationView.HasState(LocationView.ELocationState.Available) && !m_LocationView.HasState(LocationView.ELocationState.Selected))
            {
                ApplyEmissionColor(Color.black);
                return;
            }

            Vector3 c1 = new Vector3(c.r, c.g, c.b);
            Vector3 c2 = new Vector3(m_WantedMainColor.r, m_WantedMainColor.g, m_WantedMainColor.b);
            // MoveTowards limits each step to 2 units per second of RGB distance; fading from
            // black to white covers about 1.73 units, so it takes roughly 0.87 seconds, and alpha
            // is left as it was.
            c1 = Vector3.MoveTowards(c1, c2, COLOR_CHANGE_SPEED * Time.deltaTime);

            c.r = c1.x;
            c.g = c1.y;
            c.b = c1.z;
            ApplyMainColor(c);
            // Only highlighted or available tiles glow while they ease.
            ApplyEmissionColor(Color.black);

            if(m_LocationView.HasState(LocationView.ELocationState.Highlighted) || m_LocationView.HasState(LocationView.ELocationState.Available))
            {
                ApplyEmissionColor(c);
            }
        }

        protected virtual void ApplyMainColor(Color color)
        {
            m_MainColorMaterial.color = color;
        }

        protected virtual void ApplyEmissionColor(Color color)
        {
            // The emission is 35 percent of the given color, so full red (1,0,0,1) glows as
            // (0.35,0,0,0.35), and black switches the glow off.
            m_MainColorMaterial.SetColor("_EmissionColor", color * 0.35f);
        }

        protected virtual void OnDestroy()
        {
            foreach (Material material in m_Materials)
            {
                Destroy(material);
            }
        }
        #endregion Coloring
    }
}
