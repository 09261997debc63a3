/*
 * Builds a graph of LocationView objects in the scene and turns it into a GameDefinition.
 * Subclasses create nodes through SpawnLocation, which records each one in m_Locations under
 * m_LocationsRoot. They link nodes with MakeNeighbour, which looks up both ends by id. Clear wipes
 * the list and the whole root hierarchy, and Rebuild prunes destroyed or inactive nodes and the
 * neighbour links that point at them. GetGameDefinition copies ids and adjacency into plain
 * definition objects and adds the serialized players and crystals.
 */
using System.Collections.Generic;
using Zalronex.HexTactics.Core;
using UnityEngine;

namespace Zalronex.HexTactics.View
{
    public class BaseWorldGenerator : MonoBehaviour
    {
        // -----------------------------------------------------------------
        // Fields ----------------------------------------------------------
        // -----------------------------------------------------------------
        [SerializeField]
        protected LocationView m_LocationPrefab;

        /// <summary>
        /// Holds every spawned location in creation order. FindLocation searches it linearly, and
        /// GetGameDefinition emits locations in this same order.
        /// </summary>
        [SerializeField]
        protected List<LocationView> m_Locations;

        /// <summary>
        /// Parent of all spawned locations. Clear replaces this transform with a new one, so any
        /// reference to the old root held elsewhere goes stale.
        /// </summary>
        [SerializeField]
        protected Transform m_LocationsRoot;

        /// <summary>
        /// Handed to GetGameDefinition as the same list instance, not a copy.
        /// </summary>
        [SerializeField]
        private List<PlayerDefinition> m_Players;

        /// <summary>
        /// Like m_Players, this is assigned to the world definition as the same list instance.
        /// </summary>
        [SerializeField] 
        private List<CrystalDefinition> Crystals;

        // -----------------------------------------------------------------
        // Methods ---------------------------------------------------------
        // -----------------------------------------------------------------
        protected LocationView SpawnLocation(Vector3 positon, Quaternion rotation, int locationId)
        {
            // Creates the list on first spawn, so a generator whose serialized list was never set
            // can still spawn locations.
            if (m_Locations == null)
            {
                m_Locations = new List<LocationView>();
            }

            LocationView locationView = Instantiate(m_LocationPrefab, positon, rotation, m_LocationsRoot);
            locationView.transform.parent = m_LocationsRoot;
            locationView.transform.position = positon;
            locationView.transform.rotation = rotation;
            // FindLocation, MakeNeighbour and GetGameDefinition all identify this location by its
            // id. Nothing here checks that ids are unique; that is up to the caller.
            locationView.LocationId = locationId;
            m_Locations.Add(locationView);

            return locationView;
        }

        // -----------------------------------------------------------------
        public void MakeNeighbour(int location1Id, int location2Id)
        {
            // The link is one-way: only l2 is added to l1's neighbours. A two-way link needs a
            // second call with the ids swapped, as GridWorldGenerator makes. FindLocation returns
            // null for an id it does not know.
            LocationView l1 = FindLocation(location1Id);
            LocationView l2 = FindLocation(location2Id);

            l1.AddNeighbour(l2);
        }

        // -----------------------------------------------------------------
        public LocationView FindLocation(int id)
        {
            // A linear scan that returns the first match, so if ids repeat, the earliest spawned
            // location wins. It returns null when nothing matches.
            for (int i = 0; i < m_Locations.Count; i++)
            {
                if (m_Locations[i].LocationId == id)
                {
                    return m_Locations[i];
                }
            }

            return null;
        }

        // -----------------------------------------------------------------
        [ContextMenu("Clear")]
        public void Clear()
        {
            // The list is emptied and then the old root is destroyed. Destroying a GameObject also
            // destroys its children, so every spawned location object goes with it.
            m_Locations.Clear();
            // The new root copies the old root's name, parent and position, so later spawns land
            // in the same place in the hierarchy.
            Transform newRoot = new GameObject(m_LocationsRoot.name).transform;
            newRoot.parent = m_LocationsRoot.parent;
            newRoot.position = m_LocationsRoot.position;
            DestroyImmediate(m_LocationsRoot.gameObject);

            m_LocationsRoot = newRoot;
        }

        // -----------------------------------------------------------------
        [ContextMenu("Rebuild")]
        public void Rebuild()
        {
            // Locations to delete are collected in a separate list because m_Locations cannot
            // change while the foreach below enumerates it.
            var toRemove = new List<LocationView>();

            foreach (var location in m_Locations)
            {
                // Unity's overloaded null check also catches destroyed objects. An inactive
                // location is queued for removal but still has its neighbour list pruned below
                // before it is destroyed. A null entry skips pruning.
                if (location == null || location.gameObject.activeSelf == false)
                {
                    toRemove.Add(location);
                    if (location == null)
                    {
                        continue;
                    }
                }

                // Removals are collected here for the same reason: a list cannot change during its
                // own enumeration.
                var neighborsToRemove = new List<LocationView>();
                foreach (var neighbor in location.Neighbours)
                {
                    if (neighbor == null || neighbor.gameObject.activeSelf == false)
                    {
                        neighborsToRemove.Add(neighbor);
                    }
                }

                foreach (var neighborToRemove in neighborsToRemove)
                {
                    location.Neighbours.Remove(neighborToRemove);
                }
                neighborsToRemove.Clear();
            }

            // Inactive locations are destroyed and dropped from the list. Null entries are only
            // dropped from the list.
            foreach (var loc in toRemove)
            {
                if (loc != null)
                {
                    DestroyImmediate(loc.gameObject);
                }
                m_Locations.Remove(loc);
            }

            toRemove.Clear();
        }

        // -----------------------------------------------------------------
        public GameDefinition GetGameDefinition()
        {
            var gameDef = new GameDefinition();
            // The players list is shared by reference, so later edits to m_Players show through in
            // the returned definition.
            gameDef.Players = m_Players;

            var worldDef = new WorldDefinition();
            gameDef.WorldDefinition = worldDef;
            worldDef.Locations = new List<LocationDefinition>();
            // Example: location 102 whose Neighbours hold the locations with ids 2 and 202 becomes
            // a LocationDefinition with LocationId 102 and NeighboursIds [2, 202].
            for (var i = 0; i < m_Locations.Count; i++)
            {
                var location = m_Locations[i];

                var locDef = new LocationDefinition();
                locDef.LocationId = location.LocationId;
                locDef.NeighboursIds = new List<int>();
                // Neighbour ids keep the order of the Neighbours list.
                for (int locationNeighbour = 0; locationNeighbour < location.Neighbours.Count; locationNeighbour++)
                {
                    locDef.NeighboursIds.Add(location.Neighbours[locationNeighbour].LocationId);
                }

                worldDef.Locations.Add(locDef);
            }

            worldDef.Crystals = Crystals;

            return gameDef;
        }
    }
}
