using System;
using System.Collections.Generic;

namespace Zalronex.HexTactics.Core {

	/// <summary>
	/// <para>AIRandomPlayerController jest rozbudowanym kontrolerem realizujac randiomowo wybrane decyzje z propordzoni do obliczonje heurystycznie potencjalu przyszlcyh ruch??w.</para>
	/// </summary>
	public class AIRandomPlayerController : BasePlayerController {

		/// <summary>
		/// The random source and the candidate list are static and shared, so these methods assume
		/// one caller at a time.
		/// </summary>
		private static Random s_Random = new Random();
		private static List<TurnChoice> s_GoodChoices = new List<TurnChoice>();


		private List<TurnChoice> m_Choices = new List<TurnChoice>();


		public override void RequestTurnChoice(List<TurnChoice> choices) {
			m_Choices.Clear();
			for (int i = 0; i < choices.Count; i++) {
				// Filters against the full list, so spawn duplicates are compared against every
				// option, not only earlier ones.
				if (!IsChoiceStupid(Player.Game, choices[i], choices)) {
					m_Choices.Add(choices[i]);
				}
			}

			// Every option was filtered out, so the turn is passed.
			if (m_Choices.Count == 0) {
				TurnPass();
			} else {
				TurnChoice choice = IfHasPredefinedChoice(m_Choices);
				if (choice != null) {
					MakeTurnChoice(choice);
				} else {
					int index = s_Random.Next(0, m_Choices.Count);
					MakeTurnChoice(m_Choices[index]);
				}
			}
			m_Choices.Clear();
		}

		/// <summary>
		/// <para>Sztuczna inteligencja postawila na mala przenias nad ocene heurystyczna potncjału wykonania ruchu. 
		/// Skutkuje to tym, ze AI zaatakuje i wygra lub pozwoli graczowi na wygranie lub zdobycie krysztalu.</para>
		/// Z tego powodu rozwazania szans na koniec rozgrywki zostaly wydzielone do funkcji to uzytku AI i grę symulujacej jego przeciwnika simulatora graczy.
		/// </summary>
		private TurnChoice IfHasPredefinedChoice(List<TurnChoice> choices) {
			return IfHasPredefinedChoice(this.Player, choices);
		}


		/// <summary>
		/// <para>Sztuczna inteligencja postawila na mala przenias nad ocene heurystyczna potncjału wykonania ruchu. 
		/// Skutkuje to tym, ze AI zaatakuje i wygra lub pozwoli graczowi na wygranie lub zdobycie krysztalu.</para>
		/// Z tego powodu rozwazania szans na koniec rozgrywki zostaly wydzielone do funkcji to uzytku AI i grę symulujacej jego przeciwnika simulatora graczy.
		/// </summary>
		public static TurnChoice IfHasPredefinedChoice(Player player, List<TurnChoice> choices) {
			if (choices == null || choices.Count == 0) {
				return null;
			}

			// Candidates gathered here are only used if no choice returns early.
			s_GoodChoices.Clear();

			Game game = player.Game;
			int thisPlayerId = player.PlayerId;
			int otherPlayerId = game.PlayersManager.GetOtherPlayer(thisPlayerId).PlayerId;

			for (int i = 0; i < choices.Count; i++) {
				TurnChoice choice = choices[i];

				// Checks run in order for each choice, so the first choice that meets any forcing
				// rule wins.
				if (CheckAttack(choice, thisPlayerId, otherPlayerId, game)) {
					return choice;
				}
				if (CheckDisable(choice, thisPlayerId, otherPlayerId, game)) {
					return choice;
				}
				if (CheckSpawn(choice, thisPlayerId, otherPlayerId, game)) {
					return choice;
				}
				if (CheckLevelUp(choice, thisPlayerId, otherPlayerId, game)) {
					return choice;
				}
			}

			if (s_GoodChoices.Count == 0) {
				return null;
			}

			int index = s_Random.Next(0, s_GoodChoices.Count);

			TurnChoice result = s_GoodChoices[index];

			s_GoodChoices.Clear();

			return result;
		}

		private static bool CheckDisable(TurnChoice choice, int thisPlayerId, int otherPlayerId, Game game) {
			if (choice.Action != EPlayerAction.Disable) {
				return false;
			}

			Unit sourceUnit = game.GameWorld.GetPawn<Unit>(choice.SourceUnit);
			Unit targetUnit = game.GameWorld.PawnsInLocations[choice.Target] as Unit;

			if (sourceUnit.Level < targetUnit.Level) {
				// Targets next to this player's own HQ are forced; other weaker targets are only
				// candidates.
				if (IsNextToHQ(targetUnit, thisPlayerId, game)) { //dziala na skraju - wytnij
					return true;
				} else {
					s_GoodChoices.Add(choice);
				}
			}

			return false;
		}

		private static bool CheckSpawn(TurnChoice choice, int thisPlayerId, int otherPlayerId, Game game) {
			if (choice.Action != EPlayerAction.Spawn) {
				return false;
			}

			Location targetLocation = game.GameWorld.Locations[choice.Target];

			// A spawn next to either HQ is forced.
			if (IsNextToHQ(targetLocation, otherPlayerId, game) || IsNextToHQ(targetLocation, thisPlayerId, game)) {
				return true;
			}

			if (targetLocation.IsNextToCrystal(game)) { //spawnuj obok krysztalu
				s_GoodChoices.Add(choice);
			}

			return false;
		}

		private static bool CheckLevelUp(TurnChoice choice, int thisPlayerId, int otherPlayerId, Game game) {
			if (choice.Action != EPlayerAction.LevelUp) {
				return false;
			}

			Location targetLocation = game.GameWorld.Locations[choice.Target];
			Unit sourceUnit = game.GameWorld.GetPawn<Unit>(choice.SourceUnit);
			Unit targetUnit = game.GameWorld.PawnsInLocations[choice.Target] as Unit;

			// Level-ups from a higher-level source are dropped unless the source is level 5.
			if (sourceUnit.Level > targetUnit.Level && sourceUnit.Level != Unit.MAX_LEVEL) {
				return false;
			}

			if (targetLocation.IsNextToCrystal(game)) {
				s_GoodChoices.Add(choice);
			}

			return false;
		}

		private static bool CheckAttack(TurnChoice choice, int thisPlayerId, int otherPlayerId, Game game) {
			if (choice.Action != EPlayerAction.Attack) {
				return false;
			}

			Unit sourceUnit = game.GameWorld.GetPawn<Unit>(choice.SourceUnit);
			Unit targetUnit = game.GameWorld.PawnsInLocations[choice.Target] as Unit;

			if (targetUnit != null) {
				if (sourceUnit.Owner.PlayerId != targetUnit.Owner.PlayerId && sourceUnit.Level >= targetUnit.Level) {
					if (IsNextToHQ(targetUnit, thisPlayerId, game)) { //dziala na skraju - wytnij
						return true;
					} else {
						s_GoodChoices.Add(choice);
					}
				}
			} else { //jesli cel nie jest jednostka, to moze byc HQ
				PlayerHQ targetHQ = game.GameWorld.PawnsInLocations[choice.Target] as PlayerHQ;
				if (targetHQ != null && targetHQ.Owner.PlayerId == otherPlayerId) { //atak na HQ przeciwnika
					return true;
				}
			}

			return false;
		}

		private static bool IsNextToHQ(Location location, int playerId, Game game) {
			List<Location> neighbours = location.Neighbours;
			for (int j = 0; j < neighbours.Count; j++) {
				PlayerHQ hq = game.GameWorld.PawnsInLocations[neighbours[j].LocationId] as PlayerHQ;

				if (hq != null && hq.Owner.PlayerId == playerId) {
					return true;
				}
			}
			return false;
		}

		private static bool IsNextToHQ(Unit unit, int playerId, Game game) {
			return IsNextToHQ(unit.Location, playerId, game);
		}

		public static bool IsChoiceStupid(Game parentGame, TurnChoice choice, List<TurnChoice> otherChoices) {
			if (choice == null) {
				return false;
			}
			if (choice.Action == EPlayerAction.Move) {
				// The random controller never moves.
				return true;
			}

			EPlayerAction action = choice.Action;
			if (action == EPlayerAction.Attack) {
				Unit sourceUnit = parentGame.GameWorld.GetPawn<Unit>(choice.SourceUnit);
				Unit targetUnit = parentGame.GameWorld.PawnsInLocations[choice.Target] as Unit;

				return targetUnit != null && !targetUnit.IsActive;
			} else if (action == EPlayerAction.LevelUp) {
				Unit sourceUnit = parentGame.GameWorld.GetPawn<Unit>(choice.SourceUnit);
				Unit targetUnit = parentGame.GameWorld.PawnsInLocations[choice.Target] as Unit;
				if (!targetUnit.IsActive) {
					return true;
				}
				if (sourceUnit.Level == Unit.MAX_LEVEL) {
					return false;
				}
				return sourceUnit.Level > targetUnit.Level + 1;
			} else if (action == EPlayerAction.Spawn) {
				Unit sourceUnit = parentGame.GameWorld.GetPawn<Unit>(choice.SourceUnit);
				int level = sourceUnit.Level;
				if (sourceUnit.Level == Unit.MAX_LEVEL) {
					return false;
				}
				for (int i = 0; i < otherChoices.Count; i++) {
					TurnChoice compareChoice = otherChoices[i];
					if (compareChoice == null) {
						continue;
					}
					if (compareChoice.Action == EPlayerAction.Spawn && compareChoice.Target == choice.Target) { //jesli ktos moze stanac na polu - nie stawiaj tam
						Unit compareSourceUnit = parentGame.GameWorld.GetPawn<Unit>(compareChoice.SourceUnit);
						if (level > compareSourceUnit.Level || compareSourceUnit.Level == Unit.MAX_LEVEL) {
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
