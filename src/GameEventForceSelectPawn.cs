/*
 * Runs a tutorial step that only accepts one player's pawn on one location, and then only an
 * action on one target location. TrySelected decides whether a pawn matches. OnSelected and
 * OnDeselected for a pawn show or withdraw the spawn action's indicator and stop or restart the
 * pawn's spin. A successful TryAction clears the indicators, stops both spins and marks the event
 * inactive and due for removal. Each spin is a coroutine run on the view it turns; it stores that
 * view's rotation first and puts it back when stopped.
 */
using UnityEngine;
using Zalronex.HexTactics.Core;

public class GameEventForceSelectPawn : GameEvent {
	/// <summary>
	/// A selected pawn must match both PlayerID and LocationID, and a successful action must land
	/// on SpawLocationID.
	/// </summary>
	public int PlayerID=-1;
	public int LocationID=-1;
	public int SpawLocationID=-1;

	public Sprite spriteToShowOnStart;
	private void Start() {
	}

	/// <summary>
	/// While the event is inactive every pawn passes. Otherwise the result is true only for a pawn
	/// owned by PlayerID and standing on LocationID.
	/// </summary>
	public override bool TrySelected(Unit pawn) {
		if(!active)
			return true;

		bool validPawn = (pawn.Owner.PlayerId==PlayerID && pawn.Location.LocationId==LocationID);
		if(validPawn) {
			SetTutorialText("trafiony");
		} else
			SetTutorialText("No zaznacz piona");
		return validPawn;
	}
	public override void OnSelected(Zalronex.HexTactics.View.LocationView locationView) {
		if(locationView==null)
			return;

		if(locationView.LocationId==SpawLocationID)
			SetTutorialText("Brawo. To TU !!!");
		else
			SetTutorialText("To nie ten");
	}
	/// <summary>
	/// Only the SpawLocationID view succeeds. Setting toRemove lets GameRunner.UpdateEvents drop
	/// this event from its pool on a later frame.
	/// </summary>
	public override bool TryAction(Zalronex.HexTactics.View.LocationView locationView) {
		if(locationView==null)
			return false;

		if(locationView.LocationId==SpawLocationID) {
			locationView.SetTutorialIndicator(false);
			Zalronex.Core.Singleton<Zalronex.HexTactics.View.PlayerActivationView>.GetInstance().RemoveTutorialIndicator(EPlayerAction.Spawn);
			SetTutorialText("NO I PO TUTORIALU");

			// Both spins are stopped before deactivating so that the unit and location views get
			// their stored rotations back.
			StopRotateUnitView();
			StopRotateLocationView();

			active=false;
			toRemove=true;
			return true;
		}

		SetTutorialText("TryAction : To nie ten");
		return false;
	}

	/// <summary>
	/// Only the location is checked here, not the owner. A match shows the spawn action's indicator
	/// and freezes the pawn's spin.
	/// </summary>
	public override void OnSelected(Unit pawn) {
		if(pawn==null)
			return;

		if(pawn.Location.LocationId==LocationID) {
			Zalronex.Core.Singleton<Zalronex.HexTactics.View.PlayerActivationView>.GetInstance().AddTutorialIndicator(EPlayerAction.Spawn);
			SetTutorialText("Brawo. Teraz 500+");
			StopRotateUnitView();
		} else {
			SetTutorialText("Zaznacz tego ktory sie obraca.");
		}

	}
	/// <summary>
	/// Deselecting the expected pawn restarts its spin and withdraws the spawn indicator, which
	/// puts the step back to its opening prompt.
	/// </summary>
	public override void OnDeselected(Unit pawn) {
		if(pawn==null)
			return;

		if(pawn.Location.LocationId==LocationID) {
			SetTutorialText("Niepotrzebnie odznaczyles.\nZaznacz jeszcze raz (tego co sie obraca!).");
			StartRotateUnitView();
			Zalronex.Core.Singleton<Zalronex.HexTactics.View.PlayerActivationView>.GetInstance().RemoveTutorialIndicator(EPlayerAction.Spawn);
		} else {
			SetTutorialText("Zaznacz tego ktory sie obraca.");
		}
	}


	Coroutine	locationViewRotate;
	public Quaternion	baseLocationViewRotation = Quaternion.identity;
	/// <summary>
	/// Speed is seconds per full turn. At speed 1 and a 0.02 s frame, the view turns 0.02 / 1 * 360
	/// = 7.2 degrees that frame. The loop never ends by itself, so only StopCoroutine ends it.
	/// </summary>
	System.Collections.IEnumerator	Rotate(Zalronex.HexTactics.View.LocationView locationView, float speed) {
		baseLocationViewRotation = locationView.transform.rotation;
		while(true) {
			locationView.transform.Rotate(Vector3.up, Time.deltaTime/speed*360);
			yield return new WaitForEndOfFrame();
		}
	}
	void StartRotateLocationView() {
		StopRotateLocationView();
		Zalronex.HexTactics.View.LocationView locationView=FindLocationView(SpawLocationID);
		if(locationView==null)
			return;

		// The coroutine runs on the location view, so the stop must be issued on that same view.
		locationViewRotate = locationView.StartCoroutine(this.Rotate (locationView, 1f));
	}
	void StopRotateLocationView() {
		Zalronex.HexTactics.View.LocationView locationView=FindLocationView(SpawLocationID);
		if(locationView==null)
			return;

		// The rotation is restored only when a coroutine handle is held. The stored rotation is
		// then reset to identity for the next start.
		if(locationViewRotate!=null) {
			locationView.StopCoroutine(locationViewRotate);
			locationViewRotate=null;
			locationView.transform.rotation=baseLocationViewRotation;
			baseLocationViewRotation=Quaternion.identity;
		}
	}

	Coroutine	unitViewRotate;
	public Quaternion	baseUnitViewRotation = Quaternion.identity;
	/// <summary>
	/// This is the unit counterpart of the location spin. It records the unit view's rotation
	/// before it starts turning.
	/// </summary>
	System.Collections.IEnumerator	Rotate(Zalronex.HexTactics.View.UnitView unitView, float speed) {
		baseUnitViewRotation = unitView.transform.rotation;
		while(true) {
			unitView.transform.Rotate(Vector3.up, Time.deltaTime/speed*360);
			yield return new WaitForEndOfFrame();
		}
	}
	void StartRotateUnitView() {
		// Stopping first keeps two spins from running at once. It also means the new base rotation
		// is captured from the restored pose.
		StopRotateUnitView();
		Zalronex.HexTactics.View.UnitView unitView=FindUnitView(LocationID);
		if(unitView==null)
			return;

		unitViewRotate = unitView.StartCoroutine(this.Rotate(unitView,1f));
	}
	void StopRotateUnitView() {
		Zalronex.HexTactics.View.UnitView unitView=FindUnitView(LocationID);
		if(unitView==null)
			return;

		if(unitViewRotate!=null) {
			unitView.StopCoroutine(unitViewRotate);
			unitViewRotate=null;
			unitView.transform.rotation=baseUnitViewRotation;
			baseUnitViewRotation=Quaternion.identity;
		}
	}

};
