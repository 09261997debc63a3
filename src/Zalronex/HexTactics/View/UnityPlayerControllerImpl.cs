/*
 * Runs one player's turn input as a series of picks: a unit of their own, then an action, then a
 * target location. LocationSelected and ActionSelected advance the steps, each gated by a
 * GameRunner Try call and by the choices passed to RequestTurnChoice. CheckTransactions submits
 * once all three match an offered choice. The LocationSelector is shared both ways: this class
 * limits and moves its cursor, and its confirms come back here. Initialize must run before
 * RequestTurnChoice, and ClearChoice returns the turn to picking a unit.
 */
using System.Collections.Generic;
using UnityEngine;
using Zalronex.HexTactics.Core;
using System.Linq;
using Zalronex.Core;

namespace Zalronex.HexTactics.View
{
    public class UnityPlayerControllerImpl : MonoBehaviour
    {
        [SerializeField]
        protected LocationSelector m_LocationSelector;

        /// <summary>
        /// Choices offered for the current turn; the same list object given to RequestTurnChoice,
        /// so the Clear in CheckTransactions empties the caller's list too.
        /// </summary>
        protected List<TurnChoice> m_Choices;

        /// <summary>
        /// Unit that makes the action
        /// </summary>
        public Unit SrcUnit { get; private set; }
        /// <summary>
        /// Action that is going to happen
        /// </summary>
        public BasePlayerAction Action { get; private set; }
        /// <summary>
        /// Selected location
        /// </summary>
        public Location Target { get; private set; }

        /// <summary>
        /// Set once by Initialize; IsFree reads it.
        /// </summary>
        public UnityPlayerController PlayerController { get; private set; }

        /// <summary>
        /// Views marked Selected for the source and target picks; ClearChoice unmarks them but
        /// keeps the references.
        /// </summary>
        protected LocationView m_SrcLocationView;
        protected LocationView m_DstLocationView;

        /// <summary>
        /// True between ActivateController and DeactivateController; LocationSelected,
        /// ActionSelected, Pass and Update do nothing while it is false.
        /// </summary>
        protected bool m_IsActive = false;

        public bool IsActive()
        {
            return m_IsActive;
        }

        public InputController InputController { get; private set; }

        public List<TurnChoice> Choices => m_Choices;

        /// <summary>
        /// Initialize controller and get all required info
        /// </summary>
        public virtual void Initialize(UnityPlayerController controller)
        {
            // The selector's Init reads both this controller's player and the input controller
            // looked up here, so both are set before it runs.
            PlayerController = controller;
            InputController = InputManager.GetInstance().GetController(controller.Player.PlayerId);

            m_LocationSelector.Init(this);
        }

        /// <summary>
        /// Activate player controller and request input action from selected unit
        /// </summary>
        public virtual void RequestTurnChoice(List<TurnChoice> choices)
        {
            // Activation comes first, so OnActivateController runs before m_Choices is replaced;
            // ClearChoice then drops any half-made pick and lifts the target limit before the
            // runner's second hook.
            ActivateController();
            m_Choices = choices;

            ClearChoice();
            GameRunner.GetInstance().OnActivateControllerAfterClearChoice(this);
        }

        public virtual bool LocationSelected(LocationView locationView, bool checkOnly = false)
        {
            // With no source unit, a location holding the player's own unit becomes the source
            // once TrySelected allows it, and true is returned; an empty location or another
            // player's unit gives false. With a source and action but no target, the location
            // becomes the target once TryAction allows it; this still returns false, so the
            // selector does not mark it. checkOnly only reports the location to
            // ChangeSelectedCheckOnly and changes no state.
            if (!m_IsActive)
            {
                return false;
            }

            Location location = locationView.Location;

            if (SrcUnit == null)
            {
                Unit unit = PlayerController.Player.Game.GameWorld.PawnsInLocations[location.LocationId] as Unit;
                if (unit == null)
                {
                    if (checkOnly)
                    {
                        GameRunner.GetInstance().ChangeSelectedCheckOnly(locationView);
                    }
                    return false;
                }

                if (unit.Owner == PlayerController.Player)
                {
                    if (checkOnly)
                    {
                        GameRunner.GetInstance().ChangeSelectedCheckOnly(locationView);
                        return true;
                    }

                    if (!GameRunner.GetInstance().TrySelected(unit))
                    {
                        return false;
                    }

                    SrcUnit = unit;
                    GameRunner.GetInstance().Events.OnTurnStateChanged.Invoke(this);

                    m_SrcLocationView = locationView;
                    // Target and Action are still null here, so this call returns at once.
                    CheckTransactions();

                    RadialMenuController.GetInstance().ShowOver(unit, this);

                    GameRunner.GetInstance().OnSelected(unit);
                    return true;
                }
                return false;
            }

            if (Action != null && Target == null && !checkOnly)
            {
                if (!GameRunner.GetInstance().TryAction(locationView))
                {
                    return false;
                }

                Target = location;
                m_DstLocationView = locationView;

                GameRunner.GetInstance().Events.OnTurnStateChanged.Invoke(this);

                // May submit the turn; either way ClearChoice resets source, action and target
                // before OnAction runs.
                CheckTransactions();

                GameRunner.GetInstance().OnAction(locationView);
            }
            else if (checkOnly)
            {
                GameRunner.GetInstance().ChangeSelectedCheckOnly(locationView);
            }
            else
            {
                // A location picked with a source unit but no pending action is only reported to
                // the runner.
                GameRunner.GetInstance().OnSelected(locationView);
            }
            return false;
        }

        public virtual bool ActionSelected(BasePlayerAction action)
        {
            // The action is accepted only if an offered choice pairs the source unit with this
            // action type. The selector is then limited to that pair's targets and the cursor
            // moved to a default among them. With no targets it returns false, yet Action stays
            // set and the limit is the empty list.
            if (!m_IsActive || SrcUnit == null)
            {
                return false;
            }

            if (!GameRunner.GetInstance().TrySelected(action))
            {
                return false;
            }

            bool actionAvailable = false;
            for (int i = 0; i < m_Choices.Count; i++)
            {
                TurnChoice choice = m_Choices[i];
                if (choice != null && choice.SourceUnit == SrcUnit.PawnId && choice.Action == action.Action)
                {
                    actionAvailable = true;
                    break;
                }
            }

            if (!actionAvailable)
            {
                return false;
            }


            Action = action;
            // The previous action's Available marks must go first, since LimitSelection keeps them
            // when given a new list.
            m_LocationSelector.ClearAvailables();
            List<LocationView> availableLocations = GetAvailableLocations();
            m_LocationSelector.LimitSelection(availableLocations);
            if (availableLocations.Count > 0)
            {
                m_LocationSelector.LimitSelection(availableLocations);

                GameRunner.GetInstance().OnSelected(Action);
                ChangeSelectionToBestDefault(action, availableLocations);

                return true;
            }

            return false;
        }

        private void ChangeSelectionToBestDefault(BasePlayerAction action, List<LocationView> availableLocations)
        {
            // Needs at least one location, which the caller checks. Starts on the first; level-up
            // prefers the unit's own location, attack and disable prefer one holding another
            // owner's unit. ForEach keeps overwriting, so the last match wins: for [empty A, enemy
            // B, enemy C] an attack ends on C. Other action types leave the cursor where it was.
            if (action is SpawnPlayerAction)
            {
                m_LocationSelector.ChangeSelection(availableLocations[0]);
            }
            else if (action is MovePlayerAction)
            {
                m_LocationSelector.ChangeSelection(availableLocations[0]);
            }
            else if (action is LevelUpPlayerAction)
            {
                m_LocationSelector.ChangeSelection(availableLocations[0]);
                availableLocations.ForEach((location) =>
                {
                    if (SrcUnit.Location == location.Location)
                    {
                        m_LocationSelector.ChangeSelection(location);
                    }
                });
            }
            else if (action is AttackPlayerAction || action is DisablePlayerAction)
            {
                m_LocationSelector.ChangeSelection(availableLocations[0]);
                availableLocations.ForEach((location) =>
                {
                    if (location.PawnInside is Unit && ((Unit)location.PawnInside).Owner != SrcUnit.Owner)
                    {
                        m_LocationSelector.ChangeSelection(location);
                    }
                });
            }
        }

        /// <summary>
        /// Get all locations where selected action can be performed
        /// </summary>
        private List<LocationView> GetAvailableLocations()
        {
            // One entry per offered choice matching the action type and source unit, in m_Choices
            // order.
            List<LocationView> list = new List<LocationView>();
            var world = GameRunner.GetInstance().World;
            for (int i = 0; i < m_Choices.Count; i++)
            {
                TurnChoice choice = m_Choices[i];
                if (choice.Action == Action.Action && choice.SourceUnit == SrcUnit.PawnId)
                {
                    LocationView locationView = world.FindLocation(choice.Target);
                    list.Add(locationView);
                }
            }
            return list;
        }

        /// <summary>
        /// Check if selected all required options and if true makes action
        /// </summary>
        protected void CheckTransactions()
        {
            // Needs source, target and action all picked, and takes the first choice matching all
            // three exactly. Choices are cleared and the controller deactivated before
            // MakeTurnChoice, so a later confirm cannot match the old choices. ClearChoice runs
            // whether or not a match was found, so an unmatched target sends the player back to
            // picking a unit.
            if (SrcUnit == null || Target == null || Action == null)
            {
                return;
            }

            TurnChoice choice = null;
            for (int i = 0; i < m_Choices.Count; i++)
            {
                TurnChoice c = m_Choices[i];
                if (c != null && c.SourceUnit == SrcUnit.PawnId && c.Action == Action.Action && c.Target == Target.LocationId)
                {
                    choice = c;
                    break;
                }
            }

            if (choice != null)
            {
                m_Choices.Clear();
                DeactivateController();
                PlayerController.MakeTurnChoice(choice);
            }

            ClearChoice();
        }
        protected void ActivateController()
        {
            // Repeated calls do nothing, so the selector context is pushed once per activation.
            if (m_IsActive)
            {
                return;
            }

            m_IsActive = true;
            m_LocationSelector.ActivateSelector();
            InputManager.GetInstance().SetActiveController(InputController);

            GameRunner.GetInstance().OnActivateController(this);
        }

        protected void DeactivateController()
        {
            // Pops the selector's context, so pair each call with one ActivateController.
            m_IsActive = false;
            m_LocationSelector.DeactivateSelector();
        }
        public void Pass()
        {
            // Ignored while inactive or when the runner disallows passing.
            if (!m_IsActive)
            {
                return;
            }

            if (GameRunner.CanPass())
            {
                GameRunner.GetInstance().OnPass();

                m_LocationSelector.UnselectAll();
                PlayerController.TurnPass();
                ClearChoice();
                DeactivateController();

                GlobalGameController.GetInstance().PlayGenericClickSound();
            }
        }

        public void ClearChoice()
        {
            // Returns the turn to unit picking and removes every mark this pick left: source and
            // target Selected states, the selector's recorded selections and Available marks, and
            // the radial menu. OnDeselected is called even when no unit was picked, then with
            // null.
            if (m_SrcLocationView != null)
            {
                m_SrcLocationView.SetSelected(false);
            }

            if (m_DstLocationView != null)
            {
                m_DstLocationView.SetSelected(false);
            }

            GameRunner.GetInstance().OnDeselected(SrcUnit);
            SrcUnit = null;
            Action = null;
            Target = null;

            m_LocationSelector.UnselectAll();
            m_LocationSelector.LimitSelection(null);
            GameRunner.GetInstance().Events.OnTurnStateChanged.Invoke(this);

            RadialMenuController radialMenu = RadialMenuController.GetInstance();
            if (radialMenu != null)
            {
                radialMenu.Hide();
            }
        }

        /// <summary>
        /// A controller is free until Initialize gives it a player. Nothing clears it
        /// again.
        /// </summary>
        public bool IsFree { get { return PlayerController == null; } }

        protected void Update()
        {
            // Mouse handling runs only while active; pad input reaches the selector through its
            // pushed input context.
            if (m_IsActive)
            {
                m_LocationSelector.UpdateSelection();
            }
        }

        public LocationSelector LocationSelector { get { return m_LocationSelector; } }
    }
}
