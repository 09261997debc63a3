using Zalronex.HexTactics.Core.Commands;
using System.Collections.Generic;

namespace Zalronex.HexTactics.Core {

	/// <summary>
	/// <para>Bazowa abstrakcyjna klasa dla wszystkich "urzadzen" decydujacych w ruchy graczy biorących udział w grze, w tym np. AI.
	/// Klasa ta jest głównym interfejsem, poprzez który Game komunikuje sie z graczami - steruje rozgrywka poprzez ich metodu.</para>
	/// 
	/// <para>Wszystkie implementacje tej klasy podlegają tej samej specyfikacji. Tak samo kontroluja ruchy graczy jak te wykorzystywane przez człowieka.</para>
	/// </summary>
	public abstract class BasePlayerController {

		protected Player m_ControlledPlayer;

		public void SetControlledPlayer(Player player) {
			m_ControlledPlayer = player;
		}

		public abstract void RequestTurnChoice(List<TurnChoice> choices);

		public void MakeTurnChoice(TurnChoice choice) {
			MakeTurnChoice(m_ControlledPlayer.Game, choice);
		}

		public static void MakeTurnChoice(Game game, TurnChoice choice) {
			if (game.GameResults != null) {
				return;
			}
			if (choice == null) {
				game.CommandsManager.PushCommand(PlayerPassCommand.GetInstance());

			} else {
				game.CommandsManager.PushCommand(ExecuteTurnChoiceCommand.GetInstance(choice));
			}
		}

		public void TurnPass() {
			MakeTurnChoice(m_ControlledPlayer.Game, null);
		}

		public Player Player {
			get {
				return m_ControlledPlayer;
			}
		}
	}
}
