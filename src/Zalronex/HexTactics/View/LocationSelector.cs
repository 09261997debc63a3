/*
 * Tracks which board location the player points at and which are picked, from the mouse or a pad.
 * Mouse input runs each frame through UpdateSelection, called by the owning
 * UnityPlayerControllerImpl while it is active. Pad input arrives through HandleInput once
 * ActivateSelector has pushed this object as an input context. Both paths move the highlighted
 * cursor with ChangeSelection and send a confirm to the active player's LocationSelected, marking
 * the location selected when that returns true. LimitSelection and ClearAvailables mark the
 * locations an action may target, and pad navigation then only stops on those.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zalronex.Core;

namespace Zalronex.HexTactics.View
{
    public class LocationSelector : MonoBehaviour, IInputContext
    {
        /// <summary>
        /// Color of the selected location
        /// </summary>
        [SerializeField]
        private Color m_SelectColor;

        /// <summary>
        /// Color of the hovered location
        /// </summary>
        [SerializeField]
        [Tooltip("Highlight color on non interactive locations")]
        private Color m_HighlightColor;

        /// <summary>
        /// Color of an available location
        /// </summary>
        [SerializeField]
        private Color m_AvailableColor;

        [SerializeField]
        [Tooltip("Gradient for highlight color blinking on interactive locations")]
        private Gradient m_HighlightBlinkGradient;
        /// <summary>
        /// Exposed unchanged through HighlightBlinkSpeed; this class does not read it itself.
        /// </summary>
        [SerializeField]
        private float m_HighlightBlinkSpeed = 0.6f;

        /// <summary>
        /// The location under the cursor, kept highlighted. It stays put when the mouse leaves the
        /// board, and is null before ActivateSelector and after RemoveSelection.
        /// </summary>
        public LocationView m_CurrentSelection { get; private set; }

        private UnityPlayerControllerImpl m_Owner;
        /// <summary>
        /// Default location selected by the selector
        /// </summary>
        private LocationView m_DefaultSelection;

        /// <summary>
        /// Seconds left before the pad may move the cursor again; UpdateNavigation reads the stick
        /// only once this has dropped below zero.
        /// </summary>
        private float m_TimeToNextSelectionChange;

        private InputController m_InputController;

        /// <summary>
        /// Locations the current action may target. Null means no limit; when set, pad navigation
        /// skips locations without the Available state. This is the caller's list object itself,
        /// not a copy.
        /// </summary>
        private List<LocationView> m_SelectionLimited;

        /// <summary>
        /// Locations confirmed by a successful LocationSelected, each held once through AddUnique,
        /// so UnselectAll can clear their Selected state.
        /// </summary>
        private List<LocationView> m_SelectedLocations = new List<LocationView>();

        public void Init(UnityPlayerControllerImpl owner)
        {
            // Starts the cursor on the first unit of the owner's player, so that player needs at
            // least one unit here. Must run before ActivateSelector, which falls back to this
            // default and uses the stored input controller.
            m_Owner = owner;
            var firstUnit = owner.PlayerController.Player.Units[0];
            m_DefaultSelection = GameRunner.GetInstance().World.FindLocation(firstUnit.Location.LocationId);
            m_InputController = owner.InputController;
        }

        public void UpdateSelection()
        {
            UpdateMouse();
        }

        private void UpdateMouse()
        {
            // While the runner blocks the mouse or the game is paused, all mouse handling is
            // skipped, including the press forwarded below.
            if (GameRunner.GetInstance().IsMouseBlocked())
            {
                return;
            }

            if( GlobalGameController.GetInstance().m_GamePaused )
            {
                return;
            }

            // The runner hears about every left press, even one that lands off the board.
            if (Input.GetMouseButtonDown(0))
            {
                GameRunner gr = GameRunner.GetInstance();
                if (gr)
                {
                    gr.OnMouseLButtonDown();
                }
            }

            Camera camera = Camera.main;
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            LocationView newSelection = null;
            // Only a hit object carrying a LocationView counts; any other collider leaves
            // newSelection null.
            if (Physics.Raycast(ray, out hit))
            {
                newSelection = hit.transform.GetComponent<LocationView>();
            }

            // Off the board the pointer leaves the cursor where it is, so the pad can move it.
            if (newSelection == null)
            {
                return;
            }

            // Moving the cursor first makes the clicked location the current one before the
            // confirm below uses it.
            ChangeSelection(newSelection);

            // Same confirm path as the pad's Accept; a false result leaves the location unmarked.
            if (Input.GetMouseButtonDown(0) && m_CurrentSelection != null)
            {
                var success = GameRunner.GetInstance().GetActivePlayerUnityController().LocationSelected(m_CurrentSelection);
                if (success)
                {
                    AddSelectiond(m_CurrentSelection);
                }
            }
        }

        public void ActivateSelector()
        {
            // Reuses the last cursor position when there is one, so a new turn does not jump back
            // to the first unit.
            m_CurrentSelection = m_CurrentSelection ?? m_DefaultSelection;
            m_CurrentSelection.SetHighlighted(true);
            m_InputController.PushContext(this);
        }

        public void DeactivateSelector()
        {
            // The location stays current after its highlight is dropped, so the next
            // ActivateSelector picks it up again.
            m_InputController.PopContext(this);

            if (m_CurrentSelection != null)
            {
                m_CurrentSelection.SetHighlighted(false);
            }
        }

        /// <summary>
        /// Marks the location Selected and records it for UnselectAll.
        /// </summary>
        void AddSelectiond(LocationView location)
        {
            location.SetSelected(true);
            m_SelectedLocations.AddUnique(location);
        }

        public void UnselectAll()
        {
            // Clears the Selected state of every recorded location, then forgets them; the cursor
            // highlight is untouched.
            for (int i = 0; i < m_SelectedLocations.Count; i++)
            {
                m_SelectedLocations[i].SetSelected(false);
            }
            m_SelectedLocations.Clear();
        }

        public void ChangeSelection(LocationView newSelection)
        {
            // Null and the current location are ignored, so a failed lookup never clears the
            // cursor; otherwise the highlight moves from the old location to the new one.
            if (newSelection == null)
            {
                return;
            }

            if (m_CurrentSelection == newSelection)
            {
                return;
            }

            if (m_CurrentSelection != null)
            {
                m_CurrentSelection.SetHighlighted(false);
            }

            m_CurrentSelection = newSelection;

            if (m_CurrentSelection != null)
            {
                m_CurrentSelection.SetHighlighted(true);
            }
        }

        bool IsSelectionLocked()
        {
            // True when the cursor rests on a location already in the Selected state.
            if (m_CurrentSelection == null)
            {
                return false;
            }

            return m_CurrentSelection.HasState(LocationView.ELocationState.Selected);
        }

        public void RemoveSelection()
        {
            // Drops the cursor unless it rests on a Selected location, which stays current and
            // highlighted.
            if (m_CurrentSelection == null)
            {
                return;
            }

            if (m_CurrentSelection.HasState(LocationView.ELocationState.Selected))
            {
                return;
            }

            m_CurrentSelection.SetHighlighted(false);

            m_CurrentSelection = null;
        }

        public void ClearAvailables()
        {
            // Removes Available from every limited location, recolours it and lifts the limit.
            // Clear empties the list object the caller passed to LimitSelection.
            if (m_SelectionLimited != null)
            {
                m_SelectionLimited.ForEach(l =>
                {
                    l.RemoveState(LocationView.ELocationState.Available);
                    l.UpdateColor();
                });
                m_SelectionLimited.Clear();
                m_SelectionLimited = null;
            }
        }

        public void LimitSelection(List<LocationView> limit)
        {
            // A non-null list marks each location Available and becomes the limit, but the
            // previous limit's marks stay, so callers run ClearAvailables first, as ActionSelected
            // does. Null unmarks the previous limit and leaves no limit. An empty list is a limit
            // that allows no location.
            if (limit != null)
            {
                limit.ForEach(l =>
                {
                    l.AddState(LocationView.ELocationState.Available);
                    l.UpdateColor();
                });
            }
            else
            {
                if (m_SelectionLimited != null)
                {
                    m_SelectionLimited.ForEach(l =>
                    {
                        l.RemoveState(LocationView.ELocationState.Available);
                        l.UpdateColor();
                    });
                }
            }

            m_SelectionLimited = limit;
        }

        /// <summary>
        /// Required by IInputContext; nothing is done when the context is pushed or popped.
        /// </summary>
        public void InputContextActivated(InputController controller)
        {
        }

        public void InputContextDeactivated(InputController controller)
        {
        }

        public void HandleInput(InputController controller)
        {
            // Navigation runs before Accept, so an Accept in the same frame confirms the location
            // just moved to; pass, exit and cancel come last.
            UpdateNavigation();
            UpdateControllerSelection();
            UpdateOptions();
        }

        private void UpdateOptions()
        {
            // Pass is a hold: pressing starts it and releasing stops it, and neither is read while
            // the runner disallows passing.
            var canPass = GameRunner.CanPass();
            if (canPass)
            {
                if (m_InputController.GetButtonDown(EHLInputActions.Pass))
                {
                    PassController.GetInstance().StartPass();
                }
                if (m_InputController.GetButtonUp(EHLInputActions.Pass))
                {
                    PassController.GetInstance().StopPass();
                }
            }

            if (m_InputController.GetButtonUp(EHLInputActions.Exit))
            {
                GameHUD.Exit();
            }

            // In a tutorial Cancel is not read; otherwise releasing it drops the owner's partly
            // made choice.
            if (GlobalGameController.GetInstance().m_IsTutorial)
            {
            }
            else
            {
                if (m_InputController.GetButtonUp(EHLInputActions.Cancel))
                {
                    m_Owner.ClearChoice();
                }
            }
        }

        void UpdateControllerSelection()
        {
            // Releasing Accept confirms the cursor location through the active player's
            // controller, the same path as a mouse click.
            if (m_InputController.GetButtonUp(EHLInputActions.Accept))
            {
                if (m_CurrentSelection != null)
                {
                    var success = GameRunner.GetInstance().GetActivePlayerUnityController().LocationSelected(m_CurrentSelection);
                    if (success)
                    {
                        AddSelectiond(m_CurrentSelection);
                    }
                }
            }
        }

        LocationView GetClosestNeighbourInDirection(Vector2 directionVector, LocationView currentLocation)
        {
            // Casts two 10-unit rays from the current location along the stick direction, the
            // second shifted 0.1 units sideways so a tile beside the line is still hit, and keeps
            // the nearest hit location other than the current one. For a stick at (1, 0) the rays
            // run along +x from the centre and from 0.1 units toward -z. With a limit set,
            // locations without Available are skipped. If nothing qualifies, the neighbour
            // fallback decides.
            if (currentLocation == null)
            {
                return null;
            }

            // Stick y maps to world z, so both rays stay level in the x-z plane.
            Vector3 dir = new Vector3(directionVector.x, 0, directionVector.y);
            Vector3 dirCross = new Vector3(directionVector.y, 0, -directionVector.x).normalized * 0.1f;

            var hits = Physics.RaycastAll(currentLocation.transform.position, dir, 10);
            var hitsCross = Physics.RaycastAll(currentLocation.transform.position + dirCross, dir, 10);

            var all = new RaycastHit[hits.Length + hitsCross.Length];
            hits.CopyTo(all, 0);
            hitsCross.CopyTo(all, hits.Length);

            float bestDist = float.PositiveInfinity;
            LocationView bestLocation = null;

            foreach (var hit in all)
            {
                LocationView hitLocation = hit.transform.gameObject.GetComponent<LocationView>();
                if (hitLocation != null)
                {
                    Debug.Log(hitLocation.HasState(LocationView.ELocationState.Available));
                }

                if (hitLocation == null || hitLocation == currentLocation)
                {
                    continue;
                }

                // Distance is measured between location centres, not to the ray hit point.
                float currentDist = (currentLocation.transform.position - hitLocation.transform.position).magnitude;

                if (m_SelectionLimited != null && !hitLocation.HasState(LocationView.ELocationState.Available))
                {
                    continue;
                }

                if (currentDist < bestDist)
                {
                    bestLocation = hitLocation;
                    bestDist = currentDist;
                }
            }

            if (bestLocation == null)
            {
                bestLocation = getClosestNeighbourFallback(directionVector.x, directionVector.y);
            }
            return bestLocation;
        }

        private LocationView getClosestNeighbourFallback(float x, float z)
        {
            // Aims at the point one unit from the cursor in the stick direction and returns the
            // candidate whose centre is nearest it. Candidates are the cursor's neighbours, or the
            // limited locations when a limit is set. The cursor itself is returned only when it is
            // the sole candidate; an empty list gives null, which ChangeSelection ignores.
            Vector3 dir = new Vector3(x, 0, z);
            dir.Normalize();

            List<LocationView> list = m_CurrentSelection.Neighbours;
            if (m_SelectionLimited != null)
            {
                list = m_SelectionLimited;
            }
            Vector3 dirFromPos = m_CurrentSelection.transform.position + dir;

            float bestSqrMag = 0;
            LocationView bestLocation = null;
            for (int i = 0; i < list.Count; i++)
            {
                Vector3 pos = list[i].transform.position;
                float sqrMag = (dirFromPos - pos).sqrMagnitude;

                // bestLocation == null lets the first eligible candidate in whatever its distance.
                if (bestLocation == null || bestSqrMag > sqrMag)
                {
                    //make sure it wouldnt return same as current selection
                    if (list[i] != m_CurrentSelection || list.Count <= 1)
                    {
                        bestLocation = list[i];
                        bestSqrMag = sqrMag;
                    }
                }
            }

            return bestLocation;
        }

        private void UpdateNavigation()
        {
            // Rate-limits pad movement: after a step the cursor waits MaxTimeToChangeSelection
            // seconds, 0.5 by default, before moving again while the stick is held. A stick inside
            // the 0.1 dead zone on both axes resets the timer to 0, so the next frame only counts
            // down and the stick is read the frame after.
            if (m_TimeToNextSelectionChange >= 0)
            {
                m_TimeToNextSelectionChange -= Time.deltaTime;
                return;
            }

            // The horizontal axis gives the x (screen right) part and the vertical axis gives the
            // z part of the direction.
            float horizontal = m_InputController.GetAxis(EHLInputActions.AxisHorizontal);
            float vertical = m_InputController.GetAxis(EHLInputActions.AxisVertical);
            if (Mathf.Abs(horizontal) > 0.1f || Mathf.Abs(vertical) > 0.1f)
            {
                ChangeSelection(GetClosestNeighbourInDirection(new Vector2(horizontal, vertical), m_CurrentSelection));
                m_TimeToNextSelectionChange = ViewGlobalParams.GetInstance().Params.InputViewParams.MaxTimeToChangeSelection;
            }
            else
            {
                m_TimeToNextSelectionChange = 0;
            }
        }

        /// <summary>
        /// Read-only access to the inspector values; SelectedLocations hands out the list this
        /// class keeps updating.
        /// </summary>
        public Color SelectColor { get { return m_SelectColor; } }
        public Color HighlightColor { get { return m_HighlightColor; } }
        public Color AvailableColor { get { return m_AvailableColor; } }
        public Gradient HighlightBlinkGradient { get { return m_HighlightBlinkGradient; } }
        public float HighlightBlinkSpeed { get { return m_HighlightBlinkSpeed; } }
        public List<LocationView> SelectedLocations { get { return m_SelectedLocations; } }

        private void OnDestroy()
        {
            // Pops the context so the input controller is not left holding this destroyed
            // component.
            if (m_InputController != null)
            {
                m_InputController.PopContext(this);
            }
        }
    }
}
