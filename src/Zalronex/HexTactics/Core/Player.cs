using System.Collections.Generic;
using Zalronex.Core;

namespace Zalronex.HexTactics.Core {
	/// <summary>
	/// <para>Player class stores all data connected with current player's state. This includes his units, HQ, energy levels etc.
	/// This class also stores reference to his controller which provides all decisions for the player.</para>
	/// </summary>
	public class Player {
		/// <summary>
		/// Units are kept in ascending LocationId order so iteration, and thus GetHash, is
		/// deterministic.
		/// </summary>
		public class UnitComparer : IComparer<Unit> { //sortowanie po rosnacych LocationId daje deterministyczna kolejnosc jednostek w obraebie gracza i tym samym - w calej grze.
			public int Compare(Unit x, Unit y) {
				return x.Location.LocationId.CompareTo(y.Location.LocationId);
			}
		}

		public Event<Player> OnPlayerDataChanged = new Event<Player>();

		private static readonly UnitComparer s_UnitComparer = new UnitComparer();

		List<Unit> m_Units = new List<Unit>();
		int m_Energy;
		int m_EnergyToCollect;
		int m_ActionsInThisTurn;
		bool m_IsActive;
		public int ActionRequestsInThisTurn;

		public Player(Game game) {
			Game = game;
		}

		public int PlayerId { get; set; }

		public PlayerHQ HQ { get; set; }

		public BasePlayerController Controller { get; set; }

		public Game Game { get; private set; }

		public void SetupController(BasePlayerController controller) {
			Controller = controller;
			controller.SetControlledPlayer(this);
		}

		/// <summary>
		/// Pass sort false for bulk adds, then call SortUnits once.
		/// </summary>
		public void AddUnit(Unit unit, bool sort = true) {
			unit.Owner = this;
			m_Units.Add(unit);

			if (sort) {				
				m_Units.Sort(s_UnitComparer);
			}
		}

		public void SortUnits() {
			m_Units.Sort(s_UnitComparer);
		}

		/// <summary>
		/// Returns list of units owned by this player. 
		/// List is sorted by ascending LocationId property of Locations that units occupy. Do not remove or add anything to returned list.
		/// </summary>
		public List<Unit> Units {
			get { return m_Units; }
		}

		public void UnitDestroyed(Unit unit) {
			Game.Events.OnUnitDestroyed.Invoke(unit);
			unit.Location.RemovePawn(Game.GameWorld);
			Game.GameWorld.RemovePawn(unit.PawnId);
			m_Units.Remove(unit);
		}

		public void RequestTurnChoice(List<TurnChoice> choices) {
			ActionRequestsInThisTurn++;
			Controller.RequestTurnChoice(choices);
		}

		public int Energy {
			get { return m_Energy; }
			set {
				m_Energy = value;
				InvokePlayerStateChanged();
			}
		}

		public int EnergyToCollect {
			get { return m_EnergyToCollect; }
			set {
				m_EnergyToCollect = value;
				InvokePlayerStateChanged();
			}
		}

		public int ActionsInThisTurn {
			get { return m_ActionsInThisTurn; }
			set {
				m_ActionsInThisTurn = value;
				InvokePlayerStateChanged();
			}
		}

		public bool IsActive {
			get { return m_IsActive; }
			set {
				m_IsActive = value;
				InvokePlayerStateChanged();
			}
		}

		public string PlayerName {
			get { return "Player" + PlayerId; }
		}

		public Player Clone(Game game) {
			Player clone = new Player(game);
			CopyTo(clone);
			return clone;
		}

		/// <summary>
		/// Units, HQ and controller are not copied; the caller rebuilds them.
		/// </summary>
		public void CopyTo(Player player) {
			player.m_Energy = m_Energy;
			player.m_EnergyToCollect = m_EnergyToCollect;
			player.m_ActionsInThisTurn = m_ActionsInThisTurn;
			player.m_IsActive = m_IsActive;
			player.PlayerId = PlayerId;
			player.ActionRequestsInThisTurn = ActionRequestsInThisTurn;
		}

		private void InvokePlayerStateChanged() {
			// Simulated games raise no change events, so the UI ignores search copies.
			if (!Game.IsSimulation) {
				OnPlayerDataChanged.Invoke(this);
			}
		}

		public long GetHash() {

			long toReturn = 0;

			for (int i = 0; i < Units.Count; i++) {
				long hashPart = 0;
				Unit unit = Units[i];
				// Example: one active level 2 unit at location 7 gives 7*10+2*2+1 = 75; after the
				// loop the value is multiplied by 100 per unit, so several units can overflow
				// long.
				hashPart += unit.Location.LocationId * 10 + unit.Level * 2;
				if (unit.IsActive) {
					hashPart += 1;
				}
				toReturn += hashPart;
				toReturn *= 100;
			}

			return toReturn;
		}


		public PlayerDefinition GetPlayerDefinition() {
			PlayerDefinition definition = new PlayerDefinition();

			definition.HQLocationId = HQ.Location.LocationId;
			definition.PlayerEnergy = m_Energy;
			definition.PlayerId = PlayerId;
			definition.Units = new List<UnitDefinition>(m_Units.Count);
			for (int i = 0; i < m_Units.Count; i++) {
				definition.Units.Add(m_Units[i].GetDefinition());
			}

			return definition;
		}
	}
}
