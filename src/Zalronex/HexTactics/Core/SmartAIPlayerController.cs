using Zalronex.HexTactics.Core.Commands;
using Zalronex.Core;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Zalronex.HexTactics.Core {
	using UnityEngine;

	/// <summary>
	/// <para>SmartAIPlayerController is complex implementation of AI player controller. It plans execution of his turns
	/// by running thinking algorithm in separate thread and after thinking is complete it passes execution plan to Game instance.
	/// This way it can be directly controlled the same way as human player controller. Thinking processs is handled by
	/// constructing a tree of possible actions and simulating them in an isolated Game instance. A number of heuristics are used to
	/// eliminate actions that are most likely make no sense, to reduce thinking time. Also iterative deepening DFS algorithm is used 
	/// to constantly record best values for the achieved thinking so far, which allows returning the best found result when thinking
	/// is stopped at arbitrary point.</para>
	/// </summary>
	[Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
	[Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.ArrayBoundsChecks, false)]
	[Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.DivideByZeroChecks, false)]
	public class SmartAIPlayerController : BasePlayerController {
		/// <summary>
		/// Depth limits are counted in simulated actions of the AI player; at this depth
		/// FindBestChoice replaces every choice with a pass and stops after the first evaluated
		/// branch.
		/// </summary>
		private const int MAX_THINGKING_DEEP = 4; //maksymalna glebokosc, do ktorej simulujemy ruchy
		/// <summary>
		/// The opponent reply search evaluates the position instead of recursing once this depth is
		/// reached, so at most three opponent actions are simulated per AI leaf.
		/// </summary>
		private const int MAX_OPPONENT_THINGKING_DEEP = 3; //maksymalna glebokosc, do ktorej analizujemy w budowach drzew mozliwe odpowiedzi
		/// <summary>
		/// The four ignore depths are compared with "deep &lt;= limit", so each category is still
		/// simulated at the limit itself and dropped only beyond it.
		/// </summary>
		private const int SPAWN_IGNORE_DEEP = 2; //zaniedbujemy spawny powyzej tej glebokosci
		private const int LEVEL_UP_IGNORE_DEEP = 2; //zaniedbujemy levelupy powyzej tej glebokosci
		private const int DISABLE_IGNORE_DEEP = 2; //zaniedbujemy disabli powyzej tej glebokosci
		private const int MOVE_IGNORE_DEEP = 3; //zaniedbujemy ruchy powyzej tej glebokosci


		private ExecutionPlan m_ExecutionPlan = new ExecutionPlan(); //plan modyfikowany przez algorytm

		private ThinkingResultPool m_TRPool = new ThinkingResultPool(); //pula sekwencji ruch??w

		private GameInstancePool m_GameInstancePool = new GameInstancePool(); //pula instancji Game

		private SimulatedStates m_SimulatedStates = new SimulatedStates(); //zbiory stanow gry z ktorych korzysta algorytm

		private SimulatedStates m_OpponentSimulatedStates = new SimulatedStates();

		//steruj wykonaniem planu turow malymi krokami (command po commandzie) a nie od razu calym wygenerowanym planem
		private ThinkingResult m_ThisTurnSequence; //opisuje sekwencje ruch??w wykonywanych w danej rundzie (w odproniwiewnstwie do pelnego planu przedstawionego w klasie ExecutionPlan
		/// <summary>
		/// Once true, later RequestTurnChoice calls only replay the stored sequence and do not
		/// start a new thinking thread until the sequence runs out and the turn is passed.
		/// </summary>
		private bool m_SequencePlanned = false; //jesli true, to znaczy, ze algorytm zakonczyl dzialanie i zaplanowal sekwencje wykonywania w calej grze	
		/// <summary>
		/// Written by the thinking thread and polled by Update on the game side; the thinking
		/// thread sets it last, after the plan fields are written.
		/// </summary>
		private bool m_ThinkingDone = true; //true jesli oblicznia zakonczone

		private IAIControllerInterface m_AIControllerInterface; //wrapper do klasy AIController

		private DummyAIController m_DummyAIController = new DummyAIController(); //maszyna do zasymulowania ruch??w obu graczy
		private DummyAIController m_DummyOtherController = new DummyAIController();

		private float m_ThinkingStartTime; //czas startu algorytmu

		private Exception m_ThinkingException; //wyjatek zastrzezony w watku z algorytmem

		private int m_TotalOptions; //liczba wszystkich mozliwivch ruch??w

		private int m_SimulatedOptions;	//liczba przeanalizowanych mozliwivch ruch??w
		private List<TurnChoice> m_CurrentChoices; //Aktualny zbi??r opcji do wykonania przez algoeytm

		/// <summary>
		/// Static, so the count is shared across all SmartAIPlayerController instances and reset at
		/// the start of every thinking run.
		/// </summary>
		private static int s_Simulations = 0; //DEBUG

		public SmartAIPlayerController(IAIControllerInterface interf) {
			m_AIControllerInterface = interf;

			m_SimulatedStates.Init();
			m_OpponentSimulatedStates.Init();
			m_TRPool.Init();
			m_GameInstancePool.Init();
		}

		/// <summary>
		/// <para>Problem:</para>
		/// Algorytm jest dosyc dlugi a arytemyka jednowatkowa spowodowala by mocne warkoty w grze. Watpliwe sa takze: bezpieczenstow obliczen we wspolbiezenych watkach 
		/// przy dostepie do stanu gry oraz skomplikowana synchornizacja przy korzystaniu z tych samych obiektow kilku instancji klas klasy. Z tego powodu
		/// arytmetyka zostala w tym przypadku wydzielona do osobnego watku sterujacego przeplywem wykonania w trybie asynchronicznym.
		/// <para>Rozwiazanie: </para>
		/// By wydzielic arytmetyke do osobnego watku zmieniona zostala gromadząca zadania w plan na sztywnych pozycjah typu program na strukturę grafu,
		/// w ktorym kazdy wykonania rozwazane sa wszystkie rozwazone warianty ruchu po danej czynnosci.
		///  
		/// </summary>
		public override void RequestTurnChoice(List<TurnChoice> choices) {

			// A sequence is already planned, so each further request within the turn consumes one
			// planned step instead of thinking again.
			if (m_SequencePlanned) {
				m_CurrentChoices = choices;
				ExecutePlannedSequence();
				return;
			}


			m_ThinkingStartTime = Time.realtimeSinceStartup; //DEBUG
			s_Simulations = 0; //DEBUG
			m_TotalOptions = choices.Count; //raport dla inferfejsu uzytkownika
			m_SimulatedOptions = 0; //raport dla inferfejsu uzytkownika
			m_CurrentChoices = new List<TurnChoice>(choices); // Copied before the thread appends its null pass entry.

			m_AIControllerInterface.OnThinkingStarted(); //informacja dla UI
			// States remembered by a previous run must not prune this run's search.
			m_SimulatedStates.ClearExpandedStates();
			m_ThinkingDone = false;

			// The thread owns the choices list from here on; AsyncThink releases it when done, so
			// it must not be used on this side afterwards (the copy above is read once, by the
			// forced-choice check right after thinking). It starts from the queue, once the
			// command that asked for this choice is back in its pool, as the thread uses the pools.
			Thread th = new Thread(() => AsyncThink(choices));
			Player.Game.CommandsManager.PushCommand(CallDelegateCommand.GetInstance(th.Start));

			// Update re-queues itself each time it runs while thinking is unfinished, which keeps
			// the command queue polling without blocking the game loop.
			var command = CallDelegateCommand.GetInstance(Update);
			Player.Game.CommandsManager.PushCommand(command);
			return;

		}

		/// <summary>
		/// Watek do przeprowadzenia arytemtyki danej dzialan.
		/// </summary>
		private void AsyncThink(List<TurnChoice> choices) {
			CreateExecutionPlan(choices);
			// Released after planning because FindPlansToExecute appended a null entry to this
			// list and the plan holds only clones of its choices.
			TurnChoice.Release(choices);
			m_ThinkingDone = true;
		}

		/// <summary>
		/// Aktulizacja UI oraz sterowanie oczekiwaniem na koniec arytmetyki.
		/// </summary>
		private void Update() {

			if (!m_ThinkingDone) {
				float progress = 1f;

				if (m_TotalOptions > 0) {
					// Example: 12 of 40 options done gives 0.3. Because a null pass option is
					// appended, the count can reach 41 and the progress can rise slightly above 1.
					progress = (float) m_SimulatedOptions / m_TotalOptions;
				}
				m_AIControllerInterface.OnProgressReport(progress);
				var command = CallDelegateCommand.GetInstance(Update);
				this.Player.Game.CommandsManager.PushCommand(command);
				return;
			}

			if (m_ThinkingException != null) {						
				Debug.LogException(m_ThinkingException);
				m_ThinkingException = null;
			}

			float thinkingEnd = Time.realtimeSinceStartup;
			Debug.Log(string.Format("Simulations {0}, DifStates {1}, Time {2}", s_Simulations, m_SimulatedStates.CountExpandedStates(), thinkingEnd - m_ThinkingStartTime));

			m_SimulatedStates.ClearExpandedStates();
			// Forces collection of the many short-lived objects the search allocated before play
			// resumes.
			GC.Collect();

			m_AIControllerInterface.OnThinkingEnded();

			ExecutePlannedSequence();
		}

		/// <summary>
		/// Wykonanie kolejnego kroku z zaplanownej primearytmetykow.
		/// </summary>
		private void ExecutePlannedSequence() {
			// If the plan is empty or starts with a pass, a forced choice is still taken when one
			// exists; otherwise the turn is passed and the next request plans again.
			if (m_ThisTurnSequence == null || m_ThisTurnSequence.Choice == null) {

				TurnChoice choice = AIRandomPlayerController.IfHasPredefinedChoice(this.Player, m_CurrentChoices);
				if (choice != null) {
					MakeTurnChoice(choice);
				} else {
					TurnPass();
					m_SequencePlanned = false;
					m_ThisTurnSequence = null;
				}
			} else {
				TurnChoice choice = m_ThisTurnSequence.Choice;
				// Advance before acting, so the same step is never replayed if MakeTurnChoice
				// leads straight into another RequestTurnChoice.
				m_ThisTurnSequence = m_ThisTurnSequence.Next;

				if (choice == null) {
					// A null step means the plan chose to pass; a forced choice overrides it, but
					// if none exists MakeTurnChoice pushes a pass command.
					choice = AIRandomPlayerController.IfHasPredefinedChoice(this.Player, m_CurrentChoices);
				}

				MakeTurnChoice(choice);
			}
		}

		/// <summary>
		/// Arytmetyka planujaca.
		/// </summary>
		private void CreateExecutionPlan(List<TurnChoice> choices) {
			Game parentGame = m_ControlledPlayer.Game;
			int thisPlayerId = m_ControlledPlayer.PlayerId;
			int otherPlayerId = parentGame.PlayersManager.GetOtherPlayer(thisPlayerId).PlayerId;
			try {
				FindPlansToExecute(parentGame, thisPlayerId, otherPlayerId, choices);
			} catch (Exception e) {
				m_ThinkingException = e;
				m_ThinkingDone = true;
			}

			// Runs even after an exception, so the plan holds whatever results were recorded
			// before the failure.
			m_ThisTurnSequence = m_ExecutionPlan.StartingStep();
			// Set after m_ThisTurnSequence so that a reader that sees the flag also finds the
			// sequence in place.
			m_SequencePlanned = true;
		}

		/// <summary>
		/// Iteratywny DFS z iteracjami oraz selekcjonowanie z funkcjami heurystycznymi.
		/// </summary>
		private void FindPlansToExecute(Game parentGame, int aiPlayerId, int otherPlayerId, List<TurnChoice> choices) {
			//By w tycm samym liniowym przebiegu listy choices mogl zostac obsluzony I i II PLAN, dodajemy do niej element 'null' oznaczajacy 
			//stratowy zadaniapasowania (w naszej teorii PLAN II).
			//Jesli w ktorymkolwiek kroku algorytmu turnChoice === null, traktowane jest to jako zadanie pasowania (PLAN II).
			m_ExecutionPlan.ClearPlansToExpand();
			// The appended null stands for passing, so passing is scored in the same loop as the
			// real choices.
			choices.Add(null);

			// A single clone is reused for every top-level choice and reset with TrimToGame after
			// each one, so the live game is never mutated.
			Game gameLeaf = parentGame.Clone(); //Bezpieczenstwo operacji na obiektach wz.gl. Oszicedza obiektow

			for (int i = 0; i < choices.Count; i++) {
				//raport dla UI
				m_SimulatedOptions++;

				// Cancelling ends the loop early; the plan keeps whatever results were already
				// added.
				if (m_AIControllerInterface.IsCancelled) {
					break;
				}

				//eliminacja nieapowiednich zadan dla aktualnego stanu
				if (IsChoiceStupid(parentGame, choices[i], choices, aiPlayerId, 0)) {
					continue;
				}

				//symulacja zadania dla danego stanu
				gameLeaf.IsSimulation = true;

				// Dummy controllers collect the choices offered to each side instead of answering
				// them; their lists are cleared before every simulation.
				gameLeaf.PlayersManager.RegisterController(aiPlayerId, m_DummyAIController);
				gameLeaf.PlayersManager.RegisterController(otherPlayerId, m_DummyOtherController);
				m_DummyAIController.Choices = null;
				m_DummyOtherController.Choices = null;

				MakeTurnChoice(gameLeaf, choices[i]);
				gameLeaf.CommandsManager.ExecuteAll();

				//DEBUG
				s_Simulations++;

				//sprawdzamy czy gracz AI juz wygral gre
				if (gameLeaf.GameResults != null && gameLeaf.GameResults.WinningPlayer.PlayerId == aiPlayerId) {
					ThinkingResult success = m_TRPool.GetObject();

					success.Choice = null;
					// 200 marks a won game; the search stops and later code compares against this
					// exact value.
					success.Result = GameEvaluationFunction.WIN_VALUE;
					m_ExecutionPlan.AddResult(success, TurnChoice.Clone(choices[i])); //postac skrybonowana

					break;
				}

				//algorytm rozwiazujacy 'pociagniecie' tego zadania w glab (po roznowazaniu zbior??w opcji mozliwych opcji, w poziomach 0, 1, 2...)
				List<TurnChoice> otherChoices = m_DummyAIController.Choices;
				// Depth 1, because the top-level choice has already been simulated at depth 0.
				ThinkingResult result = FindBestChoice(gameLeaf, aiPlayerId, otherPlayerId, otherChoices, 1); 
				gameLeaf.TrimToGame(parentGame); //Bezpieczenstwo operacji na obiektach wz.gl. Zapobiega zaforsowaniu 'path-a' instancji gameLeaf pod wz.gl.
				m_ExecutionPlan.AddResult(result, TurnChoice.Clone(choices[i])); //postac skrybonowana

				TurnChoice.Release(otherChoices);

				//jesli w aktualnym prezbiegu algorytmu znaleziona zostala informacja o wygranym stanie gry, to juz nie trzeba nic wiecej liczyc.
				if (result != null && result.Result == GameEvaluationFunction.WIN_VALUE) {
					break;
				}
			}
		}

		/// <summary>
		/// Modularyzowany algorytm dzialania SI.
		/// </summary>
		private ThinkingResult FindBestChoice(Game parentGame, int aiPlayerId, int otherPlayerId, List<TurnChoice> choices, int deep) {
			if (choices == null) {
				//oblicz wszystkie mozliwosci ruchu po ruchu przeciwnika
				List<TurnChoice> otherChoices = m_DummyOtherController.Choices;
				m_OpponentSimulatedStates.ClearExpandedStates();
				// A null choice list means the turn passed to the opponent, so the branch is
				// scored by the opponent's worst-case reply instead of by further AI moves.
				float result = CalculateValueForAIOpponent(parentGame, aiPlayerId, otherPlayerId, m_DummyOtherController.Choices, 0);
				TurnChoice.Release(otherChoices);

				ThinkingResult tr = m_TRPool.GetObject();
				tr.Choice = null;
				tr.Result = result;

				return tr;
			}

			// Passing is offered at every AI depth as well; IsChoiceStupid never filters null.
			choices.Add(null); //dostarczenie elementu null do listy dozwolonych czynnosci
			ThinkingResult results = null;
			Game gameLeaf = m_GameInstancePool.GetObjectForGame(parentGame);
			gameLeaf.IsSimulation = true;

			for (int i = 0; i < choices.Count; i++) {
				TurnChoice choice = choices[i];

				//eliminacja 
				if (IsChoiceStupid(parentGame, choice, choices, aiPlayerId, deep)) {
					continue;
				}

				if (deep >= MAX_THINGKING_DEEP) {
					// At the depth limit every choice is simulated as a pass, which hands the turn
					// to the opponent and forces the evaluation leaf.
					choice = null;
				}

				gameLeaf.PlayersManager.RegisterController(aiPlayerId, m_DummyAIController);
				gameLeaf.PlayersManager.RegisterController(otherPlayerId, m_DummyOtherController);
				m_DummyAIController.Choices = null;
				m_DummyOtherController.Choices = null;

				gameLeaf.AISimulationParams.IsSimulationLeaf = true;

				MakeTurnChoice(gameLeaf, choice);
				gameLeaf.CommandsManager.ExecuteAll();

				s_Simulations++;
				//sprawdzenie czy ruch nie wygral gry
				if (gameLeaf.GameResults != null && gameLeaf.GameResults.WinningPlayer.PlayerId == aiPlayerId) {
					results = m_TRPool.GetObject();
					results.Result = GameEvaluationFunction.WIN_VALUE;
					results.Choice = TurnChoice.Clone(choice);
					results.Next = null;

					break;
				}
				// States already reached on another path are skipped, which keeps transpositions
				// and loops from being searched twice.
				if (!m_SimulatedStates.AddIfStatedNotYetSimulated(gameLeaf, aiPlayerId)) {
					//jesli stan byl juz wstawiany to nie bedzie liczony (unikamy petli).
					gameLeaf.TrimToGame(parentGame); //Bezpieczenstwo operacji na obiektach wz.gl. Zapobiega zaforsowaniu 'path-a' instancji gameLeaf pod wz.gl.
					continue;
				}

				// Asks the simulated game for the next choice, so the dummy controllers capture
				// the list used by the recursive call.
				gameLeaf.CommandsManager.PushCommand(RequestTurnChoiceCommand.GetInstance());
				gameLeaf.CommandsManager.ExecuteAll();

				List<TurnChoice> otherChoices = m_DummyAIController.Choices;
				ThinkingResult result = FindBestChoice(gameLeaf, aiPlayerId, otherPlayerId, otherChoices, deep + 1);
				TurnChoice.Release(otherChoices);

				gameLeaf.TrimToGame(parentGame);

				//selekcja najlepszego wyniku
				if (result == null) {
					continue;
				}
				if (results == null) {
					results = m_TRPool.GetObject();
					results.Result = result.Result;
					results.Choice = TurnChoice.Clone(choice);
					results.Next = result;
				} else if (results.Result < result.Result) {
					m_TRPool.GiveBack(results.Next);
					results.Result = result.Result;
					results.Choice = TurnChoice.Clone(choice);
					results.Next = result;
				}
				if (deep >= MAX_THINGKING_DEEP || results.Result == GameEvaluationFunction.WIN_VALUE) {
					break;
				}
			}

			m_GameInstancePool.GiveBack(gameLeaf);

			return results;
		}

		/// <summary>
		/// Heurystyczny wybor odpowiedzi przeciwnika z punktu widzenia AI - wybierana jest najnizsza wartosc oceny stanu gry.
		/// </summary>
		private float CalculateValueForAIOpponent(Game parentGame, int aiPlayerId, int otherPlayerId, List<TurnChoice> opponentChoices, int deep) {
			// A null list means the opponent has no further decisions here, so the position is
			// evaluated directly; 0 is passed as the option count.
			if (opponentChoices == null || deep == MAX_OPPONENT_THINGKING_DEEP) {
				return GameEvaluationFunction.CalculateValue(parentGame, aiPlayerId, opponentChoices != null ? opponentChoices.Count : 0);
			}
			Game gameLeaf = null;

			bool hasResult = false;
			float minimalValue = 0;

			for (int i = 0; i < opponentChoices.Count; i++) {
				TurnChoice choice = opponentChoices[i];

				if (!ShouldOpponentMoveBeSimulated(parentGame, aiPlayerId, otherPlayerId, choice, deep, opponentChoices)) {
					continue;
				}

				if (gameLeaf == null) {
					gameLeaf = m_GameInstancePool.GetObjectForGame(parentGame);
					gameLeaf.IsSimulation = true;
				} else {
					// The leaf is borrowed lazily and reset between choices, so pruned choices
					// never cost a game copy.
					gameLeaf.TrimToGame(parentGame);
				}
				gameLeaf.PlayersManager.RegisterController(aiPlayerId, m_DummyAIController);
				gameLeaf.PlayersManager.RegisterController(otherPlayerId, m_DummyOtherController);
				m_DummyAIController.Choices = null;
				m_DummyOtherController.Choices = null;

				gameLeaf.AISimulationParams.IsSimulationLeaf = true;
				// These flags are true only beyond each limit, where the category is no longer
				// simulated.
				gameLeaf.AISimulationParams.IgnoreSpawn = deep > SPAWN_IGNORE_DEEP;
				gameLeaf.AISimulationParams.IgnoreLevelUp = deep > LEVEL_UP_IGNORE_DEEP;
				gameLeaf.AISimulationParams.IgnoreDisable = deep > DISABLE_IGNORE_DEEP;
				gameLeaf.AISimulationParams.IgnoreMove = deep > MOVE_IGNORE_DEEP;

				MakeTurnChoice(gameLeaf, choice);
				gameLeaf.CommandsManager.ExecuteAll();
				s_Simulations++;

				// Repeated states are skipped without adding to the minimum, so a node whose
				// replies all repeat falls back to a direct evaluation.
				if (!m_OpponentSimulatedStates.AddIfStatedNotYetSimulated(gameLeaf, otherPlayerId)) {
					continue;
				}

				float result;

				if (deep + 1 == MAX_OPPONENT_THINGKING_DEEP) {
					// Evaluates gameLeaf, the state after this reply.
					result = GameEvaluationFunction.CalculateValue(gameLeaf, aiPlayerId, opponentChoices.Count);
				} else {
					gameLeaf.CommandsManager.PushCommand(RequestTurnChoiceCommand.GetInstance());
					gameLeaf.CommandsManager.ExecuteAll();

					List<TurnChoice> otherChoices = m_DummyOtherController.Choices;
					result = CalculateValueForAIOpponent(gameLeaf, aiPlayerId, otherPlayerId, m_DummyOtherController.Choices, deep + 1);
					TurnChoice.Release(otherChoices);
				}

				if (hasResult) {
					minimalValue = Mathf.Min(minimalValue, result);
				} else {
					hasResult = true;
					minimalValue = result;
				}
				// -200 is the lowest score seen here, treated as an opponent win, so no reply can
				// lower it further.
				if (minimalValue == GameEvaluationFunction.LOSE_VALUE) {
					break;
				}
			}

			// No reply was simulated, so the unchanged position is scored instead of returning the
			// initial 0.
			if (!hasResult) {
				minimalValue = GameEvaluationFunction.CalculateValue(parentGame, aiPlayerId, opponentChoices.Count);
			}
			if (gameLeaf != null) {
				m_GameInstancePool.GiveBack(gameLeaf);
			}

			return minimalValue;
		}

		/// <summary>
		/// Zwraca true jesli symulacja odpowiedzi przeciwnika na 'choice' ma sens w aktualynym stanie.
		/// </summary>
		private bool ShouldOpponentMoveBeSimulated(Game game, int aiPlayerId, int otherPlayerId, TurnChoice choice, int deep, List<TurnChoice> otherChoices) {
			// Deep -1 tells IsChoiceStupid this is an opponent list, so the early accept for short
			// lists at depth 0 never applies.
			if (deep >= MAX_OPPONENT_THINGKING_DEEP || IsChoiceStupid(game, choice, otherChoices, aiPlayerId, -1)) {
				return false;
			}
			switch (choice.Action) {
				case EPlayerAction.LevelUp:
					return deep <= LEVEL_UP_IGNORE_DEEP;
				case EPlayerAction.Spawn:
					return deep <= SPAWN_IGNORE_DEEP;
				case EPlayerAction.Disable:
					return deep <= DISABLE_IGNORE_DEEP;
				case EPlayerAction.Attack:
					return true;
				case EPlayerAction.Move:
					return true;
			}
			// Action kinds not listed above are never simulated for the opponent.
			return false;
		}

		public static bool IsChoiceStupid(Game parentGame, TurnChoice choice, List<TurnChoice> otherChoices, int aiPlayerId, int deep = -1) {
			if (choice == null) {
				return false;
			}

			EPlayerAction action = choice.Action;

			// A choice is dropped when a level 5 unit offers the same action on the same target.
			if (IfUnit5CanDoIt(parentGame, choice, otherChoices)) {
				return true;
			}

			if (action == EPlayerAction.Attack) {
				Unit sourceUnit = parentGame.GameWorld.GetPawn<Unit>(choice.SourceUnit);
				Unit targetUnit = parentGame.GameWorld.PawnsInLocations[choice.Target] as Unit;

				if (targetUnit == null) {
					// A non-unit target, for example an HQ, is always kept.
					return false; //zaatakowanie a wiezyczke rozwazamy
				}

				return !targetUnit.IsActive; //ataki na nieaktywne jednostki mozna ignorowac

			} else if (action == EPlayerAction.Move) {
			} else if (action == EPlayerAction.LevelUp) {
				Unit sourceUnit = parentGame.GameWorld.GetPawn<Unit>(choice.SourceUnit);
				Unit targetUnit = parentGame.GameWorld.PawnsInLocations[choice.Target] as Unit;

				int level = sourceUnit.Level;

				if (level == Unit.MAX_LEVEL) {
					return false;
				}

				if (!targetUnit.Location.IsNextToCrystal(parentGame)) {
					return true;
				}

				if (level > targetUnit.Level + 1 || !targetUnit.IsActive) {
					return true;
				}

				// At the top level, lists with fewer than 40 options keep every level-up and
				// spawn.
				if (deep == 0 && otherChoices.Count < 40) {
					return false;
				}

				for (int i = 0; i < otherChoices.Count; i++) {
					TurnChoice compareChoice = otherChoices[i];
					if (compareChoice == null) {
						continue;
					}
					if (compareChoice == choice) {
						// Only choices listed earlier are compared, so of two equal duplicates the
						// first is kept and the later one dropped.
						break;
					}
					if (compareChoice.Action == EPlayerAction.LevelUp && compareChoice.Target == choice.Target) { //jesli ktos mozne fortyfikuje w pole ktore bierzemy pod uwage, to szkoda czasu
						Unit compareSourceUnit = parentGame.GameWorld.GetPawn<Unit>(compareChoice.SourceUnit);
						if (level >= compareSourceUnit.Level) {
							return true;
						}
					}
				}

			} else if (action == EPlayerAction.Spawn) {
				Unit sourceUnit = parentGame.GameWorld.GetPawn<Unit>(choice.SourceUnit);

				int level = sourceUnit.Level;
				if (level == Unit.MAX_LEVEL) {
					return false;
				}
				if (deep == 0 && otherChoices.Count < 40) {
					return false;
				}
				for (int i = 0; i < otherChoices.Count; i++) {
					TurnChoice compareChoice = otherChoices[i];
					if (compareChoice == null) {
						continue;
					}
					if (compareChoice == choice) {
						break;
					}
					if (compareChoice.Action == EPlayerAction.Spawn && compareChoice.Target == choice.Target) { //jesli ktos moze stanac na polu - nie stawiaj tam
						Unit compareSourceUnit = parentGame.GameWorld.GetPawn<Unit>(compareChoice.SourceUnit);
						if (level >= compareSourceUnit.Level) {
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Zwraca true, jesli te sama akcje na tym samym celu moze wykonac jednostka z poziomem 5, a jednostka wykonujaca 'choice' ma nizszy poziom.
		/// </summary>
		private static bool IfUnit5CanDoIt(Game parentGame, TurnChoice choice, List<TurnChoice> otherChoices) {
			EPlayerAction action = choice.Action;
			Unit sourceUnit = parentGame.GameWorld.GetPawn<Unit>(choice.SourceUnit);
			if (sourceUnit.Level == Unit.MAX_LEVEL) {
				return false;
			}

			for (int i = 0; i < otherChoices.Count; i++) {
				TurnChoice compareChoice = otherChoices[i];
				if (compareChoice == null) {
					continue;
				}
				if (compareChoice.Action == action && compareChoice.Target == choice.Target) {
					Unit compareSourceUnit = parentGame.GameWorld.GetPawn<Unit>(compareChoice.SourceUnit);
					if (compareSourceUnit.Level == Unit.MAX_LEVEL) {
						return true;
					}
				}
			}
			return false;
		}
	}

	public struct ThinkingResultPool {
		List<ThinkingResult> m_Pool;

		public void Init() {
			m_Pool = new List<ThinkingResult>();
		}

		/// <summary>
		/// Last-in, first-out; returned objects keep their old Choice and Result, so callers set
		/// them.
		/// </summary>
		public ThinkingResult GetObject() {
			if (m_Pool.Count > 0) {
				int index = m_Pool.Count - 1;
				ThinkingResult tr = m_Pool[index];
				m_Pool.RemoveAt(index);
				return tr;
			} else {
				return new ThinkingResult();
			}
		}

		public void GiveBack(ThinkingResult tr) {
			// Returns a whole chain, cutting each Next link so pooled nodes do not hold on to one
			// another.
			while (tr != null) {
				m_Pool.Add(tr);
				ThinkingResult toTrim = tr;
				tr = tr.Next;
				toTrim.Next = null;
			}
		}
	}
}
