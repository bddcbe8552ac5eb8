/*
 * Runs a back door that turns ajar after a random 30 to 60 seconds, or at once when the stage
 * feature unlocks. Touching the ajar door opens it fully, shows a character for 2.5 s with sounds,
 * then slams it shut and restarts the wait. isDoorAjar and isDoingSequence gate touches, so a
 * sequence starts only from the ajar state and never twice at once.
 */
using System.Collections;
using UnityEngine;

public class Stage2BackDoorFeature : StageFeatureScript
{
	public GameObject doorClosed;
	public GameObject doorAjar;
	public GameObject doorOpen;
	public TouchableObject doorToucher;
	public GameObject nerdGO;

	bool isDoorAjar;
	bool isDoingSequence;

	// Use this for initialization
	void Start () {
		doorClosed.SetActive (true);
		doorAjar.SetActive (false);
		doorOpen.SetActive (false);

		doorToucher.touchEventDelegate += HandleTouch;
		// Touches are ignored until OpenDoor re-enables the toucher.
		doorToucher.enabled = false;

		StartCoroutine (WaitAndOpenDoor ());
	}

	protected override void OnDestroy() {
		base.OnDestroy ();

		doorToucher.touchEventDelegate -= HandleTouch;
	}

	protected override void OnFeatureUnlocked () {
		base.OnFeatureUnlocked ();

		// The timer coroutine started in Start keeps running; its later OpenDoor call returns
		// early because the door is already ajar.
		OpenDoor ();
	}

	void HandleTouch (int touchIndex, TouchType touchType, Vector3 position) {
		if (touchType == TouchType.Began) {
			if (isDoorAjar && !isDoingSequence) {
				DoSequence ();
			}
		}
	}

	IEnumerator WaitAndOpenDoor () {
		yield return new WaitForSeconds (UnityEngine.Random.Range (30f, 60f));

		OpenDoor ();
	}

	void OpenDoor () {
		if (isDoorAjar == true) {
			return;
		}

		isDoorAjar = true;
		doorClosed.SetActive (false);
		doorAjar.SetActive (true);

		doorToucher.enabled = true;
	}

	void DoSequence () {
		if (isDoingSequence == false) {
			StartCoroutine (DoorOpenSequence ());
		}
	}

	IEnumerator DoorOpenSequence () {
		isDoingSequence = true;

		// Touch stays off until the next OpenDoor, so the closing door cannot be touched again.
		doorToucher.enabled = false;

		doorAjar.SetActive (false);
		doorOpen.SetActive (true);

		nerdGO.SetActive (true);

		AudioController.instance.PlaySound (SoundEnum.MailMan, null, 1f);

		yield return new WaitForSeconds (2.5f);

		nerdGO.SetActive (false);

		AudioController.instance.PlaySound (SoundEnum.Impact11, null, 1f);
		AudioController.instance.PlaySound (SoundEnum.Swing1, null, 1f);

		doorClosed.SetActive (true);
		doorOpen.SetActive (false);

		isDoingSequence = false;
		isDoorAjar = false;

		// Begins a new random wait before the door turns ajar again.
		StartCoroutine (WaitAndOpenDoor ());
	}
}
