/*
 * Builds and drives one game in the scene. Start runs as a coroutine. It builds a Game from a save
 * or from the world generator and applies the saved action costs. It then sets up the view and
 * gives each player a controller, and it starts the game and activates the first tutorial event,
 * with short waits in between. Update ticks the game and prunes finished events unless the pause
 * counter is positive. Most input hooks are forwarded to the current tutorial event's current
 * step. With no event or step, they answer permissively.
 */
using System.Collections;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.Core.Commands;
using UnityEngine;
using Zalronex.HexTactics.Network;
using System.Collections.Generic;

namespace Zalronex.HexTactics.View
{
	public class GameRunnerSettings
	{
		public EPlayerControllerType Player1Controller;
		public EPlayerControllerType Player2Controller;
		public string WorldName;
		public GameStateSave GameSave;
	}
	
	public class GameRunner : Singleton<GameRunner>
	{
		/// <summary>
		/// The field is static, so values assigned before this scene loads are still there when
		/// Start reads them.
		/// </summary>
		public static GameRunnerSettings s_Settings;
		
		[SerializeField] private BaseWorldGenerator m_BaseWorldGenerator;
		[SerializeField] private GameView m_GameView;
		/// <summary>
		/// The index is the player index. SetupControllers and IsVersusMode read entries 0 and 1,
		/// so at least two are needed.
		/// </summary>
		[SerializeField] private EPlayerControllerType[] m_Controllers;
		
		[System.NonSerialized] public Events Events = new Events();
		public AudioClip tutorialWrongAudioClip;

		private Game m_Game;
		/// <summary>
		/// This is a nesting counter, not a flag. For example, two Pause calls and one UnPause
		/// leave it at 1, and the game stays frozen.
		/// </summary>
		private int m_Pause;
		private bool m_ControllersSet = false;
		
		public bool ShowCancelButtons=true;

		private IEnumerator Start()
		{
			// Collects the GameEvent components on this object and its children as the pool that
			// UpdateEvents prunes.
			gameEvents = new List<GameEvent>(GetComponentsInChildren<GameEvent>());

			GameDefinition gameDefinition = null;
			// Loading a save requires s_Settings; without it SetupControllers keeps the scene's
			// controllers.
			if (s_Settings != null && s_Settings.GameSave != null)
			{
				gameDefinition = s_Settings.GameSave.GameDefinition;
				
				// To make sure the sprites are restored properly, overwrite the game definition from the save with a live game one.
				gameDefinition.WorldDefinition = m_BaseWorldGenerator.GetGameDefinition().WorldDefinition;
			}
			else
			{
				gameDefinition = m_BaseWorldGenerator.GetGameDefinition();
			}

			m_Game = new Game();
			
			m_Game.ShowCancelButtons=ShowCancelButtons;
			
			GameStats.GetInstance().Reset();

			m_Game.SetupFromDefinition(gameDefinition);

			// The definition brings back the board, energies and the player to move; the saved costs
			// follow in AvailableActions order.
			if (s_Settings != null && s_Settings.GameSave != null)
			{
				// Saved costs are mapped through AvailableActions. If AvailableActions[0] has enum
				// value 3, then ActionsCosts[0] becomes Actions[3].Cost.
				for (int i = 0; i < s_Settings.GameSave.ActionsCosts.Length; i++)
				{
					m_Game.PlayerActionsManager.Actions[(int)m_Game.PlayerActionsManager.AvailableActions[i]].Cost = s_Settings.GameSave.ActionsCosts[i];
				}
			}
			
			yield return new WaitForSeconds(0.25f);

			// The view binds its handlers to game events here, before StartGame runs, so events
			// raised when the game starts reach the view.
			m_GameView.SetupView(m_Game);

			SetupControllers();

			yield return new WaitForSeconds(0.25f);
			
			m_Game.StartGame();

			OnGameStarted();
		}

		public bool IsVersusMode() {
			return m_Controllers[0] == EPlayerControllerType.HumanController && m_Controllers[1] == EPlayerControllerType.HumanController;
		}

		private void SetupControllers()
		{
			// Settings overwrite the inspector controllers only once. Later calls keep those
			// values, and without settings the scene's values stay.
			if (!m_ControllersSet && s_Settings != null)
			{
				m_Controllers[0] = s_Settings.Player1Controller;
				m_Controllers[1] = s_Settings.Player2Controller;

				m_ControllersSet = true;
			}

			Singleton<InputManager>.GetInstance().InitInputs(m_Controllers);

			// A controller type with no branch here leaves that player without a controller set by
			// this loop. Human controllers are initialised only after they are attached to their
			// player.
			for (int i = 0; i < m_Controllers.Length; ++i)
			{
				BasePlayerController controller = null;
				
				if(m_Controllers[i] == EPlayerControllerType.EasyAI) {
					controller = new AIRandomPlayerController();
					m_Game.PlayersManager.Players[i].SetupController(controller);
				} else if(m_Controllers[i] == EPlayerControllerType.NormalAI) {
					controller = new SmartAIPlayerController(Singleton<AIStateNotyfication>.GetInstance());
					m_Game.PlayersManager.Players[i].SetupController(controller);
				} else if(m_Controllers[i] == EPlayerControllerType.HumanController) {
					UnityPlayerController unityPlayerController = new UnityPlayerController();
					controller = unityPlayerController;
					
					m_Game.PlayersManager.Players[i].SetupController(controller);
					unityPlayerController.Initialize();
				}
				else if(m_Controllers[i] == EPlayerControllerType.TutorialAIController)
				{
					controller = new TutorialAIPlayerController();
					m_Game.PlayersManager.Players[i].SetupController(controller);
				}
			}
		}

		public void Pause()
		{
			m_Pause++;
		}

		public void UnPause()
		{
			m_Pause--;
		}

		private void Update()
		{
			if (m_Pause > 0)
			{
				return;
			}

			m_Game.Update();
			UpdateEvents();
		}

		/// <summary>
		/// Returns null when the active player's controller is not a UnityPlayerController, for
		/// example an AI controller.
		/// </summary>
		public UnityPlayerControllerImpl GetActivePlayerUnityController()
		{
			UnityPlayerController c = m_Game.TurnsManager.ActivePlayer.Controller as UnityPlayerController;
			if (c == null)
			{
				return null;
			}
			return c.UnityPlayerControllerImpl;
		}

		public Game Game
		{
			get { return m_Game; }
		}

		public BaseWorldGenerator World
		{
			get { return m_BaseWorldGenerator; }
		}
		
		public EPlayerControllerType[] Controllers
		{
			get { return m_Controllers; }
		}
		
		public GameEvent firstGameEvent;
		public GameEvent currentGameEvent;
		
		public List<GameEvent>	gameEvents = new List<GameEvent>();

		/// <summary>
		/// The old event is deactivated before the new one is activated. Passing null simply clears
		/// the current event.
		/// </summary>
		public void SetCurrent(GameEvent newCurrentGameEvent)
		{
			Debug.Log ("GameRunner.SetCurrent: "+newCurrentGameEvent);
			if(currentGameEvent) {
				currentGameEvent.Deactivate();
			}
			currentGameEvent=newCurrentGameEvent;
			if(currentGameEvent) {
				currentGameEvent.Activate();
			}
		}

		/// <summary>
		/// At most one removed event is handled per frame. If the pool is [A (toRemove), B
		/// (Active)] and A is current, A is removed and gets OnRemove, and B becomes current. If no
		/// active event remains, current becomes null.
		/// </summary>
		void UpdateEvents()
		{
			// An event that set itself to be removed leaves the pool; its OnRemove hands over to the
			// next event, which becomes the current one.
			GameEvent removed = gameEvents.Find(e => e.toRemove);
			if (removed)
			{
				gameEvents.Remove(removed);
				removed.OnRemove();
				if (currentGameEvent == removed)
				{
					currentGameEvent = gameEvents.Find(e => e.Active);
				}
			}
		}

		GameEventTutorialStep CurrentGameEventStep {
			get { 
				if(currentGameEvent==null)
					return null;
				return currentGameEvent.currentStep;
			}
		}

		/// <summary>
		/// This and the similar check methods pass (return true) when there is no current event or
		/// step, so input is unrestricted outside tutorials.
		/// </summary>
		public bool ChangeSelectedCheckOnly(Zalronex.HexTactics.View.LocationView locationView)
		{
			if(currentGameEvent && currentGameEvent.currentStep) {
				return currentGameEvent.currentStep.ChangeSelectedCheckOnly(locationView);
			}
			return true;
		}

		public bool TrySelected(Unit pawn)
		{
			if(currentGameEvent && currentGameEvent.currentStep) {
				return currentGameEvent.currentStep.TrySelected(pawn);
			}
			return true;
		}
		public bool TrySelected(Zalronex.HexTactics.Core.BasePlayerAction action)
		{
			if(currentGameEvent && currentGameEvent.currentStep) {
				return currentGameEvent.currentStep.TrySelected(action);
			}
			return true;
		}
		/// <summary>
		/// The mouse counts as unblocked unless a current step says otherwise.
		/// </summary>
		public bool IsMouseBlocked() {
			if(currentGameEvent && currentGameEvent.currentStep) {
				return currentGameEvent.currentStep.IsMouseBlocked();
			}
			return false;
		}
		public void OnSelected(Zalronex.HexTactics.Core.BasePlayerAction action)
		{
			if(currentGameEvent && currentGameEvent.currentStep) {
				currentGameEvent.currentStep.OnSelected(action);
			}
		}

		/// <summary>
		/// Unlike the step-forwarding methods, pawn selection and deselection go to the event
		/// itself, even when the event has no current step.
		/// </summary>
		public void OnSelected(Unit pawn)
		{
			Debug.Log ("GameRunner.OnSelected: pawn.LocationID: "+pawn.Location.LocationId);
			if(currentGameEvent) {
				currentGameEvent.OnSelected(pawn);
			}
		}

		public void OnDeselected(Unit pawn)
		{
			if(currentGameEvent) {
				currentGameEvent.OnDeselected(pawn);
			}
		}
		
		public bool TryAction(Zalronex.HexTactics.View.LocationView locationView)
		{
			if(currentGameEvent && currentGameEvent.currentStep) {
				return currentGameEvent.currentStep.TryAction(locationView);
			}
			return true;
		}

		public void OnAction(Zalronex.HexTactics.View.LocationView locationView)
		{
			if(currentGameEvent && currentGameEvent.currentStep) {
				currentGameEvent.currentStep.OnAction(locationView);
			}
		}

		public void OnSelected(Zalronex.HexTactics.View.LocationView locationView)
		{
			if(currentGameEvent && currentGameEvent.currentStep) {
				currentGameEvent.currentStep.OnSelected(locationView);
			}
		}

		/// <summary>
		/// Returns false when no GameRunner instance exists. Returns true when there is a runner
		/// but no current event or step.
		/// </summary>
		public static bool CanPass() {
			GameRunner gameRunner = Singleton<GameRunner>.GetInstance();
			if(gameRunner) {
				if(gameRunner.currentGameEvent && gameRunner.CurrentGameEventStep) {
					return gameRunner.CurrentGameEventStep.TryToPass();
				}
				return true;
			} else {
				return false;
			}
		}

		public bool TryToPass()
		{
			if(currentGameEvent && currentGameEvent.currentStep) {
				return currentGameEvent.currentStep.TryToPass();
			}
			return true;
		}

		public void OnPass()
		{
			if(currentGameEvent && currentGameEvent.currentStep) {
				currentGameEvent.currentStep.OnPass();
			}
		}
		public void OnActivateNextTurn()
		{
			if(currentGameEvent && currentGameEvent.currentStep) {
				currentGameEvent.currentStep.OnActivateNextTurn();
			}
		}

		public void OnGameStarted()
		{
			if (firstGameEvent)
			{
				SetCurrent(firstGameEvent);
			}
		}

		public void OnTutorialAOkButtonPressed() {
			if(currentGameEvent) {
				currentGameEvent.OnTutorialAOkButtonPressed();
			}
		}
		public void OnTutorialAMenuButtonPressed() {
			if(currentGameEvent) {
				currentGameEvent.OnTutorialAMenuButtonPressed();
			}
		}
		public void OnActivateController(UnityPlayerControllerImpl playerController) {
			if(currentGameEvent && currentGameEvent.currentStep) {
				currentGameEvent.currentStep.OnActivateController(playerController);
			}
		}
		public void OnActivateControllerAfterClearChoice(UnityPlayerControllerImpl playerController) {
			if(currentGameEvent && currentGameEvent.currentStep) {
				currentGameEvent.currentStep.OnActivateControllerAfterClearChoice(playerController);
			}
		}

		/// <summary>
		/// A left mouse button press is reported to the step as OnSubmitButtonUp.
		/// </summary>
		public void OnMouseLButtonDown() {
			if(currentGameEvent && currentGameEvent.currentStep) {
				currentGameEvent.currentStep.OnSubmitButtonUp();
			}
		}
		/// <summary>
		/// Plays whatever clip the AudioSource on this object holds. If the source is already
		/// playing, repeated wrong moves do not restart it.
		/// </summary>
		public static void PlayTutorialWrongMoveAudioClip()
		{
			if (m_Instance == null) {
				return;
			}

			AudioSource audioSource = m_Instance.GetComponent<AudioSource>();

			if (audioSource != null && !audioSource.isPlaying) {
				audioSource.Play();
			}
		}
	}
}
