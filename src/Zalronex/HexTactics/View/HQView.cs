/*
 * Shows an HQ's crystal, and when the game ends it destroys every HQ that is not the winner's.
 * Awake subscribes to the game-end event through an EventBinder, and Start then sets the intact
 * crystal and ring visible. On a loss, DestroyBase plays the explosion and an optional sound right
 * away, and a coroutine swaps in the destroyed model after a delay.
 */
using UnityEngine;
using System.Collections;
using Zalronex.HexTactics.Core.Commands;
using Zalronex.Core;

namespace Zalronex.HexTactics.View {
	public class HQView : BasePawnView {

		[SerializeField] private ParticleSystem m_ExplosionParticles = null;
		[SerializeField] private GameObject m_Crystal = null;
		[SerializeField] private GameObject m_Ring = null;
		[SerializeField] private GameObject m_DestroyedCrystal = null;

		/// <summary>
		/// Seconds SwitchModels waits after the explosion starts before it swaps the intact models
		/// for the destroyed one.
		/// </summary>
		[SerializeField] private float m_SwitchModelTimeout = 1.2f;

		#region Events 
		#endregion // Events 

		#region Private and Protected

		private EventBinder m_EventBinder = new EventBinder();

		#endregion // Private and Protected

		private void Start() {
			m_Crystal.SetActive(true);
			m_DestroyedCrystal.SetActive(false);
			m_Ring.SetActive(true);
		}

		private void Awake() {
			m_EventBinder.Bind<GameResults>(GameRunner.GetInstance().Game.Events.OnGameEnded, HandleGameEnded);
		}

		private void HandleGameEnded(GameResults gameResults) {
			// Only a losing HQ is destroyed, because the winner's HQ has the same pawn id as this
			// view's pawn.
			if(gameResults.WinningPlayer.HQ.PawnId != Pawn.PawnId) {
				DestroyBase();
			}
		}

		private void DestroyBase() {
			m_ExplosionParticles.Play(true);
			AudioSource source = GetComponent<AudioSource>();
			if (source != null) {
				source.Play();
			}
			StartCoroutine(SwitchModels());			
		}

		private IEnumerator SwitchModels() {
			yield return new WaitForSeconds(m_SwitchModelTimeout);
			m_Crystal.SetActive(false);
			m_DestroyedCrystal.SetActive(true);
			m_Ring.SetActive(false);
		}
	}
}
