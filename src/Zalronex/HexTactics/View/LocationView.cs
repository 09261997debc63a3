/*
 * Unity view for one board location. InitView stores the core Location and subscribes to the game
 * world's pawn added, removed, disabled and reenabled events, filtering each by location id. It
 * then keeps one of three looks and destroys the rest. The handlers update the look, the lives
 * display and PawnInside, and then re-raise the event with this view for view-side listeners.
 * Highlight, selection and tutorial marking are bit flags in m_State; changing them refreshes the
 * look's colour, and highlighting also starts or stops the selection particles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace Zalronex.HexTactics.View
{
    public class LocationView : MonoBehaviour
    {
        /// <summary>
        /// Set in the inspector. AddNeighbour appends to it without checking for duplicates.
        /// </summary>
        [SerializeField]
        private List<LocationView> m_Neighbours;
        [SerializeField]
        private int m_LocationId;
        [SerializeField]
        private UnitLifesView m_UnitLifesView;
        /// <summary>
        /// Candidate points searched by FindEnergyGenerationSlotInDirection.
        /// </summary>
        [SerializeField]
        private Transform[] m_EnergyGenerationSlot;

        /// <summary>
        /// Three candidate looks. InitAppereance keeps one and destroys the game objects of the
        /// other two.
        /// </summary>
        [SerializeField]
        private BaseLocationAppereance m_UnderCrystalAppereance;
        [SerializeField]
        private BaseLocationAppereance m_NextToCrystalAppereance;
        [SerializeField]
        private BaseLocationAppereance m_DefaultAppereance;

        /// <summary>
        /// Both particle systems are stopped in Awake, and both are stopped and hidden when the
        /// highlight is removed.
        /// </summary>
        [SerializeField]
        private ParticleSystem m_SelectionParticlesBlue;

        [SerializeField]
        private ParticleSystem m_SelectionParticlesRed;
        
        /// <summary>
        /// Set by InitView. The event filters compare its LocationId with the location each event
        /// reports.
        /// </summary>
        public Core.Location Location { get; private set; }

        /// <summary>
        /// The look InitAppereance kept. It is null before InitView, which the null checks in
        /// UpdateColor, Update and HandlePawnRemoved allow for.
        /// </summary>
        private BaseLocationAppereance m_CurrentAppereance;

        /// <summary>
        /// These re-raise the game world's pawn events with this view instead of the core location;
        /// OnPawnRemoved carries no pawn.
        /// </summary>
        public Zalronex.Core.Event<LocationView, Core.BasePawn> OnPawnAdded = new Zalronex.Core.Event<LocationView, Core.BasePawn>();
        public Zalronex.Core.Event<LocationView> OnPawnRemoved = new Zalronex.Core.Event<LocationView>();
        public Zalronex.Core.Event<LocationView, Core.BasePawn> OnPawnDisabled = new Zalronex.Core.Event<LocationView, Core.BasePawn>();
        public Zalronex.Core.Event<LocationView, Core.BasePawn> OnPawnReenabled = new Zalronex.Core.Event<LocationView, Core.BasePawn>();

        private LocationViewParams            m_LocationViewParams;
        /// <summary>
        /// Holds the world subscriptions. Each InitView call adds four more.
        /// </summary>
        private Zalronex.Core.EventBinder        m_EventBinder     = new Zalronex.Core.EventBinder();

        /// <summary>
        /// Bit flags starting at 1 &lt;&lt; 1, so bit 0 is unused and Default is the empty set. For
        /// example, Highlighted | Selected is 2 | 4 = 6.
        /// </summary>
        [Flags]
        public enum ELocationState
        {
            Default = 0,
            Highlighted = 1 << 1,
            Selected = 1 << 2,
            Available = 1 << 3,
            TutorialIndicator = 1 << 4
        }

        public ELocationState State
        {
            get
            {
                return m_State;
            }
        }

        private ELocationState m_State = ELocationState.Default;

        /// <summary>
        /// Set by AttachPawn and cleared by HandlePawnRemoved; disable and reenable events leave it
        /// unchanged.
        /// </summary>
        public Core.BasePawn PawnInside
        {
            get;
            private set;
        }

        public BaseLocationAppereance Appereance
        {
            get
            {
                return m_CurrentAppereance;
            }
        }
            
        void Awake()
        {
            m_LocationViewParams = Zalronex.Core.Singleton<ViewGlobalParams>.GetInstance().Params.LocationViewParams;
            // Stopped here so that no selection shows before the first highlight.
            m_SelectionParticlesBlue.Stop();
            m_SelectionParticlesRed.Stop();
        }

        public void InitView( Core.Location location, Core.Game game )
        {
            // Assigned before binding, because each filter reads Location when an event fires.
            // Every world event fires for all locations, so each handler checks the id.
            Location = location;

            m_EventBinder.Bind<Core.Location, Core.BasePawn>( game.GameWorld.OnPawnAdded, ( Core.Location l, Core.BasePawn p ) =>
            {
                if ( l.LocationId == Location.LocationId )
                {
                    HandlePawnAdded( p );
                }
            } );

            m_EventBinder.Bind<Core.Location, Core.BasePawn>( game.GameWorld.OnPawnRemoved, ( Core.Location l, Core.BasePawn p ) =>
            {
                if ( l.LocationId == Location.LocationId )
                {
                    HandlePawnRemoved();
                }
            } );
            
            m_EventBinder.Bind<Core.Location, Core.BasePawn>( game.GameWorld.OnPawnDisabled, ( Core.Location l, Core.BasePawn p ) =>
            {
                if ( l.LocationId == Location.LocationId )
                {
                    HandlePawnDisabled(p);
                }
            } );
            
            m_EventBinder.Bind<Core.Location, Core.BasePawn>( game.GameWorld.OnPawnReenabled, ( Core.Location l, Core.BasePawn p ) =>
            {
                if ( l.LocationId == Location.LocationId )
                {
                    HandlePawnReenabled(p);
                }
            } );

            InitAppereance(location, game);
        }

        /// <summary>
        /// Playing starts the active player's colour. Player 0 gets red and any other id gets
        /// blue. An exception from the lookup is logged and swallowed, so a missing runner leaves
        /// the particles unchanged.
        /// </summary>
        void ToggleSelectionParticles(bool play)
        {
            try
            {
                ParticleSystem particles = Zalronex.Core.Singleton<GameRunner>.GetInstance().Game.TurnsManager.ActivePlayer.PlayerId == 0 ? m_SelectionParticlesRed : m_SelectionParticlesBlue;
                if (play)
                {
                    // The object is activated first because the stop branch deactivates it.
                    particles.gameObject.SetActive(true);
                    particles.Play();
                }
                else
                {
                    // Both colours stop, as the turn may have passed since the particles started.
                    m_SelectionParticlesRed.Stop();
                    m_SelectionParticlesRed.gameObject.SetActive(false);
                    m_SelectionParticlesBlue.Stop();
                    m_SelectionParticlesBlue.gameObject.SetActive(false);
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }

        /// <summary>
        /// The look is chosen in this order: under-crystal if this location holds a Crystal, else
        /// next-to-crystal if any neighbour holds one, else default. For example, an empty location
        /// with a crystal at neighbour 1 keeps next-to-crystal and leaves the loop at i = 1.
        /// </summary>
        void InitAppereance(Core.Location location, Core.Game game)
        {
            Core.BasePawn pawn = game.GameWorld.GetPawnInsideLocation(location.LocationId);

            m_CurrentAppereance = m_DefaultAppereance;
            if (pawn is Core.Crystal)
            {
                m_CurrentAppereance = m_UnderCrystalAppereance;
            }
            else
            {
				for (int i = 0; i < location.Neighbours.Count; ++i)
				{
					Core.BasePawn neighbourPawn = game.GameWorld.GetPawnInsideLocation( location.Neighbours[i].LocationId );
					if (neighbourPawn is Core.Crystal)
					{
						m_CurrentAppereance = m_NextToCrystalAppereance;
						break;
					}
				}
			}

			// Destroys the two looks that were not chosen, so only m_CurrentAppereance remains.
			if (m_CurrentAppereance != m_DefaultAppereance)
			{
				Destroy(m_DefaultAppereance.gameObject);
			}

			if (m_CurrentAppereance != m_UnderCrystalAppereance)
			{
				Destroy(m_UnderCrystalAppereance.gameObject);
			}

			if (m_CurrentAppereance != m_NextToCrystalAppereance)
			{
				Destroy(m_NextToCrystalAppereance.gameObject);
			}

            // The kept look is activated and initialised before it is told of any pawn already
            // present.
            m_CurrentAppereance.gameObject.SetActive(true);
            m_CurrentAppereance.InitAppereance(this, game);

            // A pawn placed before InitView is reported to the look here, but PawnInside stays
            // null and no OnPawnAdded fires for it.
            if (pawn != null)
            {
                m_CurrentAppereance.PawnAdded(pawn);
            }
        }

        public void AddNeighbour( LocationView neighbour )
        {
            m_Neighbours.Add( neighbour );
        }

        /// <summary>
        /// Lives are cleared with null. The look is told and PawnInside cleared before listeners,
        /// so they see the updated visuals and an empty location.
        /// </summary>
        void HandlePawnRemoved()
        {
            if (m_UnitLifesView != null)
            {
                m_UnitLifesView.ShowLifes(null);
            }

            if (m_CurrentAppereance != null)
            {
                m_CurrentAppereance.UnitRemoved();
            }
            PawnInside = null;
            OnPawnRemoved.Invoke(this);
        }

        void HandlePawnDisabled( Core.BasePawn pawn )
        {
            OnPawnDisabled.Invoke(this, pawn);
        }

        void HandlePawnReenabled( Core.BasePawn pawn )
        {
            OnPawnReenabled.Invoke(this, pawn);
        }

        /// <summary>
        /// Lives show only for a unit at MAX_LEVEL, and only when a lives view exists. Every pawn
        /// then goes to AttachPawn.
        /// </summary>
        void HandlePawnAdded( Core.BasePawn pawn )
        {
            if (pawn is Core.Unit)
            {
                Core.Unit unit = (Core.Unit) pawn;
                UnitView unitView = Zalronex.Core.Singleton<PawnsFactory>.GetInstance().GetSpawnedUnit(unit);
                if(unit.Level == Core.Unit.MAX_LEVEL && m_UnitLifesView != null)
                {
                    m_UnitLifesView.ShowLifes(unit);
                }
                
            }

            AttachPawn(pawn);
        }

        public void PostSpawn_Editor()
        {
 
        }

        /// <summary>
        /// Serialized id. The event filters use Location.LocationId, not this value.
        /// </summary>
        public int LocationId
        {
            get
            {
                return m_LocationId;
            }
            set
            {
                m_LocationId = value;
            }
        }

        public List<LocationView> Neighbours
        {
            get
            {
                return m_Neighbours;
            }
        }

        /// <summary>
        /// Tells the look, records PawnInside and raises OnPawnAdded before reparenting the pawn's
        /// view, so listeners run while the view is still under its old parent. The view then sits
        /// at this location's origin. InitView must have run first, because the look is used here
        /// without a null check.
        /// </summary>
        public void AttachPawn(Core.BasePawn pawn)
        {
            m_CurrentAppereance.PawnAdded(pawn);
            PawnInside = pawn;
            OnPawnAdded.Invoke( this, pawn );

            BasePawnView pawnView = Zalronex.Core.Singleton<PawnsFactory>.GetInstance().GetSpawnedPawn( pawn.PawnId );
            pawnView.transform.parent = transform;
            pawnView.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Returns early when the flag already matches, so a repeated call neither restarts the
        /// particles nor refreshes the colour.
        /// </summary>
        public void SetHighlighted( bool highlighted )
        {
            if (highlighted && HasState(ELocationState.Highlighted) )
            {
                // already highlighted.
                return;
            }
            else if(!highlighted && !HasState(ELocationState.Highlighted))
            {
                // already unhighlighted.
                return;
            }

            if ( highlighted )
            {
                AddState(ELocationState.Highlighted);
                ToggleSelectionParticles(true);
            }
            else
            {
                RemoveState(ELocationState.Highlighted);
                ToggleSelectionParticles(false);
            }

            UpdateColor();
        }

        /// <summary>
        /// Uses the same early-return guard as SetHighlighted, but selection touches no particles.
        /// </summary>
        public void SetSelected(bool selected)
        {
            if (selected && HasState(ELocationState.Selected) )
            {
                // already selected.
                return;
            }
            else if(!selected && !HasState(ELocationState.Selected))
            {
                // already unselected.
                return;
            }

            if (selected)
            {
                AddState(ELocationState.Selected);
            }
            else
            {
                RemoveState(ELocationState.Selected);
            }

            UpdateColor();
        }

        /// <summary>
        /// Has no early return, so every call refreshes the colour even when the flag is unchanged.
        /// </summary>
        public void SetTutorialIndicator( bool onOff)
        {
            if ( onOff )
            {
                AddState(ELocationState.TutorialIndicator);
            }
            else
            {
                RemoveState(ELocationState.TutorialIndicator);
            }

            UpdateColor();
        }

        /// <summary>
        /// Asks the look to recompute its main colour; this does nothing before InitView.
        /// </summary>
        public void UpdateColor()
        {
            if (m_CurrentAppereance != null)
            {
                m_CurrentAppereance.UpdateMainColor();
            }
        }
        /// <summary>
        /// Runs the look's per-frame update once one has been chosen.
        /// </summary>
        void Update()
        {
            if(m_CurrentAppereance != null)
            {
                m_CurrentAppereance.UpdateAppereance();
            }
        }

        public bool IsSelected
        {
            get
            {
                return HasState( ELocationState.Selected );
            }
        }

        public UnitLifesView UnitLifesView
        {
            get
            {
                return m_UnitLifesView;
            }
        }


        /// <summary>
        /// Picks the slot nearest the target by squared distance, which ranks the same as true
        /// distance without a square root. The first slot seeds the best, and ties keep the earlier
        /// slot because only a strictly smaller distance replaces it. An empty array returns null.
        /// For example, squared distances 9 and 4 choose the second slot.
        /// </summary>
        public Transform FindEnergyGenerationSlotInDirection(LocationView target)
        {
            Vector3 targetPosition = target.transform.position;
            Transform bestSlot = null;
            float bestDistance = 0.0f;

            for ( int i = 0; i < m_EnergyGenerationSlot.Length; i++ )
            {
                float distance = ( m_EnergyGenerationSlot[i].position - targetPosition ).sqrMagnitude;
                if ( bestSlot == null || bestDistance > distance )
                {
                    bestDistance = distance;
                    bestSlot = m_EnergyGenerationSlot[i];
                }
            }

            return bestSlot;
        }

        /// <summary>
        /// For example, adding Highlighted (2) to Selected (4) gives 6.
        /// </summary>
        public void AddState( ELocationState state )
        {
            m_State |= state;
        }

        /// <summary>
        /// True only when every bit of state is set. HasState(Default) is always true because
        /// Default is zero.
        /// </summary>
        public bool HasState( ELocationState state )
        {
            return ( m_State & state ) == state;
        }        

        /// <summary>
        /// Clears only the given bits; removing a flag that is absent changes nothing.
        /// </summary>
        public void RemoveState( ELocationState state )
        {
            m_State &= ~state;
        }
    }
}
