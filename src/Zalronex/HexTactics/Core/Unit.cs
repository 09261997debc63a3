/*
 * A unit's level doubles as its hit points. Setting Level resets Health to match, and below
 * MAX_LEVEL damage lowers the level itself. Only at level 5 does damage reduce Health on its own,
 * and only then can the unit move. State changes raise OnUnitStateChanged unless the owner's game
 * is a simulation, so Owner must be set before any state setter runs. CopyTo and TrimTo write the
 * fields directly, bypassing the setters and their events.
 */
using System;
using System.Collections.Generic;
using Zalronex.HexTactics.View;
using UnityEngine;
using Zalronex.HexTactics.Core;
using Zalronex.Core;

namespace Zalronex.HexTactics.Core
{
    public class Unit : BasePawn
    {
        public Event<Unit> OnUnitStateChanged = new Event<Unit>();
        public const int MAX_LEVEL = 5;

        bool m_IsActive = true;
        int m_Level = 1;
        int m_Health = 1;
        bool m_Moved;

        public bool IsActive
        {
            get { return m_IsActive; }
            set 
            {
                m_IsActive = value;
                InvokeStateChanged();
            }
        }

        public int Health
        {
            get { return m_Health; }
            set { m_Health = value; }
        }

        public int Level
        {
            get { return m_Level; }
            set {
                m_Level = value;
                m_Health = value;
                InvokeStateChanged();
            }
        }

        public Player Owner { get; set; }

        public bool IsSameFaction(Unit otherUnit)
        {
            return Owner.PlayerId == otherUnit.Owner.PlayerId;
        }

        /// <summary>
        /// Example: a level-3 unit hit for 2 drops to level 1 with health 1; hit for 4 it drops to
        /// 0 and the owner is told it was destroyed. At level 5 with health 5, a hit of 2 leaves
        /// health 3 and the level unchanged.
        /// </summary>
        public void TakeDamage(int damage)
        {
            if (m_Level == MAX_LEVEL)
            {
                m_Health = Mathf.Max(0, m_Health - damage);
            }
            else
            {
                Level = Mathf.Max(0, m_Level - damage);
            }
            InvokeStateChanged();
            
            if (m_Health == 0)
            {
                Owner.UnitDestroyed(this);
            }
        }

        public bool CanLevelUp()
        {
            return Level < MAX_LEVEL;
        }

        public override BasePawn CreateInstance()
        {
            return new Unit();
        }

        /// <summary>
        /// Copies state straight into the fields, so no state-change event fires and Owner is not
        /// copied.
        /// </summary>
        public override void CopyTo(BasePawn pawn, GameWorld gw)
        {
            base.CopyTo(pawn, gw);

            Unit unit = pawn as Unit;
            unit.m_IsActive = m_IsActive;
            unit.m_Level = m_Level;
            unit.m_Health = m_Health;
            unit.m_Moved = m_Moved;
        }

        public bool Moved
        {
            get { return m_Moved; }
            set 
            { 
                m_Moved = value;
            }
        }

        public bool IsMovable
        {
            get { return Level == MAX_LEVEL; }
        }

        public bool IfCanMove
        {
            get { return IsMovable && !Moved; }
        }

        void InvokeStateChanged()
        {
            if (!Owner.Game.IsSimulation)
            {
                OnUnitStateChanged.Invoke(this);
            }
        }

        /// <summary>
        /// Overwrites a pooled unit with u's state and places it at u's location in gw; u must be
        /// on the board. Owner is cleared and not taken from u.
        /// </summary>
        public void TrimTo(Unit u, GameWorld gw)
        {
            Location = null;
            Owner = null;
            PawnId = u.PawnId;
            gw.Locations[u.Location.LocationId].AddPawn(this, gw);
            m_IsActive = u.m_IsActive;
            m_Level = u.m_Level;
            m_Health = u.m_Health;
            m_Moved = u.m_Moved;
        }

        /// <summary>
        /// The unit must be placed, since its Location is dereferenced.
        /// </summary>
        public UnitDefinition GetDefinition()
        {
            return new UnitDefinition
            {
                Level = m_Level,
                LocationId = Location.LocationId,
                Health = m_Health,
                IsActive = m_IsActive,
                Moved = m_Moved
            };
        }
    }
}
