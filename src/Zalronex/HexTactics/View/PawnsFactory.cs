/*
 * Creates scene views for game pawns and caches them by pawn id, so these getters build at most
 * one view per pawn. Units and HQs come from per-player prefabs picked by the owner's PlayerId,
 * and crystals come from one shared prefab. Each new view is set up for its pawn before it is
 * cached. DestroySpawnedUnit removes a unit's cache entry and destroys its game object.
 */
using UnityEngine;
using Cubic.Core;
using Zalronex.HexTactics.Core;
using System.Collections.Generic;

namespace Zalronex.HexTactics.View {
	[System.Serializable]
	public class PlayersSpawnPrefabs {
		public UnitView Unit;
		public HQView HQ;
	}

	public class PawnsFactory : Zalronex.Core.Singleton<PawnsFactory> {
		#region Events
		#endregion // Events

		#region Private and Protected

		/// <summary>
		/// Indexed by PlayerId, so every owner's id must be a valid index here: player 0 uses the
		/// first entry.
		/// </summary>
		[SerializeField] private List<PlayersSpawnPrefabs> m_Player = null;
		[SerializeField] private CrystalView m_Crystal = null;

		private DictionaryOnList<int, BasePawnView> m_SpawnedPawns = new DictionaryOnList<int, BasePawnView>();

		#endregion // Private and Protected

		public BasePawnView GetSpawnedPawn(int pawnId) {
			// Unlike the typed getters, this only reads the cache and never instantiates a view.
			return m_SpawnedPawns[pawnId];
		}

		public UnitView GetSpawnedUnit(Unit unit) {
			int pawnId = unit.PawnId;
			int playerId = unit.Owner.PlayerId;

			if (m_SpawnedPawns.ContainsKey(pawnId)) {
				// If this id is cached with a view of another type, the as-cast returns null and
				// no unit view is created.
				return m_SpawnedPawns[pawnId] as UnitView;
			}

			UnitView unitView = Instantiate(m_Player[playerId].Unit);
			unitView.SetupForPawn(unit);

			m_SpawnedPawns[pawnId] = unitView;
			return unitView;
		}

		public void DestroySpawnedUnit(Unit unit) {
			BasePawnView unitView = null;
			if (m_SpawnedPawns.TryGetValue(unit.PawnId, out unitView)) {
				// Removing the entry means a later GetSpawnedUnit for this pawn instantiates a
				// fresh view.
				m_SpawnedPawns.Remove(unit.PawnId);
				Destroy(unitView.gameObject);
			}
		}

		public HQView GetSpawnedHQ(PlayerHQ hq) {
			int pawnId = hq.PawnId;
			int playerId = hq.Owner.PlayerId;

			if (m_SpawnedPawns.ContainsKey(pawnId)) {
				return m_SpawnedPawns[pawnId] as HQView;
			}

			HQView hqView = Instantiate(m_Player[playerId].HQ);
			hqView.SetupForPawn(hq);

			m_SpawnedPawns[pawnId] = hqView;
			return hqView;
		}

		public CrystalView GetSpawnedCrystal(Crystal crystal) {
			int pawnId = crystal.PawnId;

			if (m_SpawnedPawns.ContainsKey(pawnId)) {
				return m_SpawnedPawns[pawnId] as CrystalView;
			}

			// Crystals have no owner, so every crystal uses the same prefab.
			var instance = Instantiate(m_Crystal);
			instance.SetupForPawn(crystal);

			m_SpawnedPawns[pawnId] = instance;
			return instance;
		}
	}
}
