/*
 * Tile appearance for the location under a crystal or HQ, reacting to units entering and leaving
 * the neighbouring tiles. InitAppereance binds four pawn events on every neighbour through an
 * EventBinder. A unit arriving colors this tile's face toward that neighbour and, for a
 * NextToCrystal neighbour, the neighbour's face pointing back, then places a player-colored energy
 * marker in the matching slot. Removal or disabling removes the marker again, and OnDestroy
 * releases all bindings.
 */
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using System.Collections.Generic;
using UnityEngine;

namespace Zalronex.HexTactics.View
{
    public class UnderCrystalLocationAppereance : BaseLocationAppereance
    {
        [SerializeField]
        private LocationAppereanceFace[] m_Faces;

        private EventBinder m_EventBinder = new EventBinder();

        private Dictionary<LocationAppereanceFace, GameObject> m_EnergyMarkersInstances;

        private Crystal m_CrystalInside;
        private PlayerHQ m_HQInside;

        public override void InitAppereance(LocationView location, Game game)
        {
            base.InitAppereance(location, game);

            System.Array.ForEach(m_Faces, f =>
            {
                f.Init(this);
            });

            m_EnergyMarkersInstances = new Dictionary<LocationAppereanceFace, GameObject>();
            location.Neighbours.ForEach(lv =>
            {
                m_EventBinder.Bind<LocationView, BasePawn>(lv.OnPawnAdded, HandlePawnAdded);
                m_EventBinder.Bind<LocationView>(lv.OnPawnRemoved, HandlePawnRemoved);
                m_EventBinder.Bind<LocationView, BasePawn>(lv.OnPawnDisabled, HandlePawnDisabled);
                m_EventBinder.Bind<LocationView, BasePawn>(lv.OnPawnReenabled, HandlePawnReenabled);
            });          
        }

        public override void PawnAdded(BasePawn pawn)
        {
            base.PawnAdded(pawn);
            // Both fields are reassigned for each pawn, so a pawn of another type clears them.
            m_CrystalInside = pawn as Crystal;
            m_HQInside = pawn as PlayerHQ;
        }

        private void CreateEnergyMarker(LocationView locationView, BasePawn pawn)
        {
            LocationAppereanceFace face = FindFaceForNeighbour(locationView);
            Unit unit = pawn as Unit;
            // Markers are placed only for unit pawns on a side that has a face.
            if(face == null || unit == null) { return; }

            NextToCrystalLocationAppereance appereance = locationView.Appereance as NextToCrystalLocationAppereance;
            // Only NextToCrystal neighbours get a marker and a player-colored face here.
            if(appereance)
            {
                Transform slot = m_LocationView.FindEnergyGenerationSlotInDirection(locationView);

                var markerPrefab = EnergyGenerationView.GetInstance().GetEnergyGenerationMarkerPrefab(unit.Owner.PlayerId);
                // Instantiated as a child at the slot's position and rotation, so it follows the
                // slot.
                var instance = GameObject.Instantiate(markerPrefab, slot.position, slot.rotation, slot);

                face.SetColor(unit.Owner.PlayerId);
                // Stored under the face so DestroyEnergyMarker can find it from the neighbour
                // alone.
                m_EnergyMarkersInstances[face] = instance;
            }
        }

        private void DestroyEnergyMarker(LocationView locationView)
        {
            LocationAppereanceFace face = FindFaceForNeighbour(locationView);
            // Nothing happens if no face points at the neighbour or this face has no marker.
            if(face == null || !m_EnergyMarkersInstances.ContainsKey(face))
                return;

            // Returns the face to the neutral details color before the marker is destroyed.
            face.SetColor(-1);
            GameObject.Destroy(m_EnergyMarkersInstances[face]);
            m_EnergyMarkersInstances.Remove(face);
        }


        private void HandlePawnDisabled(LocationView locationView, BasePawn pawn)
        {
            // Only the marker and this side's face are reset; the neighbour's face pointing back
            // keeps its color.
            DestroyEnergyMarker(locationView);
        }     
        
        private void HandlePawnReenabled(LocationView locationView, BasePawn pawn)
        {
            CreateEnergyMarker(locationView, pawn);
        }

        private void HandlePawnAdded(LocationView locationView, BasePawn pawn)
        {
            LocationAppereanceFace face = FindFaceForNeighbour(locationView);
            Unit unit = pawn as Unit;
            if(face == null || unit == null)
            {
                return;
            }

            // With an HQ inside, the face takes the owner's color only for that owner's units;
            // other players' units leave it as it is.
            if(m_HQInside != null)
            {
                if(m_HQInside.Owner.PlayerId == unit.Owner.PlayerId)
                {
                    face.SetColor(m_HQInside.Owner.PlayerId);

                }
            }
            else
            {
                face.SetColor(unit.Owner.PlayerId);
            }

            // For a NextToCrystal neighbour, CreateEnergyMarker below also sets this face to the
            // unit owner's color, so the HQ check above decides the color only for other
            // neighbours.
            NextToCrystalLocationAppereance appereance = locationView.Appereance as NextToCrystalLocationAppereance;
            if(appereance)
            {
                // Colors the neighbour's face that points back at this tile.
                var f = LocationAppereanceFace.FindFaceForNeighbour(appereance.Faces, m_LocationView);
                f.SetColor(unit.Owner.PlayerId);
            }

            //Create energy marker
            CreateEnergyMarker(locationView, pawn);
        }

        /// <summary>
        /// The removal event carries no pawn, so cleanup relies only on the face lookup and the
        /// marker dictionary.
        /// </summary>
        private void HandlePawnRemoved(LocationView locationView)
        {
            //Remove coloring
            DestroyEnergyMarker(locationView);

            // Hides the neighbour's face pointing back again, so it blends into that tile.
            NextToCrystalLocationAppereance appereance = locationView.Appereance as NextToCrystalLocationAppereance;
            if(appereance)
            {
                var f = LocationAppereanceFace.FindFaceForNeighbour(appereance.Faces, m_LocationView);
                f.Hide();
            }
        }

        private LocationAppereanceFace FindFaceForNeighbour(LocationView neighbour)
        {
            return LocationAppereanceFace.FindFaceForNeighbour(m_Faces, neighbour);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unbinds every neighbour event so no handler runs on this destroyed object.
            m_EventBinder.UnBindAll();
        }
    }
}
