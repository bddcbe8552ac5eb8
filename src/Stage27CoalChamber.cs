/*
 * A clickable door on a chamber that can trap the boss. The door button toggles the door and, with
 * it, the chamber trigger. A boss dragged into the open chamber is held for the hold time. The
 * chamber then shuts and moves the boss to z = 100 for a few seconds, then opens, returns it to z
 * = 0 and burns it. The boss field is set on entry, read by the timed close and open steps, and
 * cleared afterwards so another capture can start; those timed steps run through Invoke by method
 * name, so renaming them breaks the chain.
 */
using UnityEngine;

public class Stage27CoalChamber : StageFeatureScript
{
	public GameObject doorClosed;
	public GameObject doorOpen;
	public TouchableObject doorButton;
	public BoxCollider chamberCollider;

	readonly float cooldownMin = 30f;
	readonly float cooldownMax = 45f;
	readonly float holdTime = 5f;
	readonly float chamberCloseTime = 3f;
	readonly float chamberDamage = 10f;

	bool doorIsOpen = false;
	BossScript boss = null;
	float holdTimeLeft = 0f;

	// Use this for initialization
	protected override void Awake ()
	{
		base.Awake();

		doorButton.touchEventDelegate += DoorButtonClicked;

		// The trigger stays off until the door is first opened, so nothing can be captured through
		// a closed door.
		chamberCollider.enabled = false;
	}

	void SetDoorButtonEnabled() {
		doorButton.gameObject.SetActive(true);
	}

	void DoorButtonClicked(int touchIndex, TouchType touchType, Vector3 position) {
		if(touchType != TouchType.Ended)
			return;


		if(doorIsOpen) {
			CloseDoor();
			chamberCollider.enabled = false;
		}
		else {
			OpenDoor();
			chamberCollider.enabled = true;
		}
	}

	void OpenDoor() {
		AudioController.instance.PlaySound(SoundEnum.CasketOpening);

		doorClosed.SetActive(false);
		doorOpen.SetActive(true);
		doorIsOpen = true;
	}

	void CloseDoor() {
		AudioController.instance.PlaySound(SoundEnum.CasketOpening);

		doorClosed.SetActive(true);
		doorOpen.SetActive(false);
		doorIsOpen = false;
	}

	void OnTriggerEnter(Collider collider) {
		if(boss != null)
			return;

		if(collider.CompareTag(GameConstants.TAG_BODY_PART)) {
			BossScript _boss = collider.GetComponentInParent<BossScript>();
			// The hold timer only starts if the boss was being dragged as it entered. A boss that
			// simply falls in is not stored.
			if(_boss != null && _boss.isBeingDragged) {
				boss = _boss;
				holdTimeLeft = holdTime;
			}
		}
	}

	void OnTriggerStay(Collider collider) {
		// This runs once per staying body-part collider each physics step, so with several parts
		// inside the countdown ends sooner than holdTime.
		if(holdTimeLeft > 0 && collider.CompareTag(GameConstants.TAG_BODY_PART)) {
			holdTimeLeft -= Time.deltaTime;

			if(holdTimeLeft <= 0 && boss != null) {
				ChamberCloseWithBoss();
			}
		}
	}

	void ChamberCloseWithBoss() {
		AudioController.instance.PlaySound(SoundEnum.soundScream);
		AudioController.instance.PlaySound(SoundEnum.soundStage12Feature1);

		// Hiding the button keeps the player from toggling the door while the boss is held; it
		// returns only after the cooldown at the end of ChamberOpenWithBoss.
		doorButton.gameObject.SetActive(false);
		chamberCollider.enabled = false;

		CloseDoor();
		boss.head.GetComponent<Rigidbody>().isKinematic = true;

		Vector3 _pos = boss.transform.position;
		_pos.z = 100f;
		boss.transform.position = _pos;

		Invoke("ChamberOpenWithBoss", chamberCloseTime);
	}

	void ChamberOpenWithBoss() {
		OpenDoor();

		boss.head.GetComponent<Rigidbody>().isKinematic = false;
		Vector3 _pos = boss.transform.position;
		_pos.z = 0f;
		boss.transform.position = _pos;

		boss.AttackBoss(chamberDamage, 0, WoundID.NoWound, WeaponID.StageWeapon, boss.body, BossActionStateID.Ouch);
		boss.body.ApplyWoundSpread(WoundID.Burn, 0.8f);
		boss.body.ApplyWoundSpread(WoundID.Burn, 0.8f);
		boss.body.ApplyWoundSpread(WoundID.Burn, 0.8f);

		boss = null;

		Invoke("CloseDoor", 3f);
		// With the defaults the button returns 30 to 45 seconds after release, counted separately
		// from the 3-second door close above.
		Invoke("SetDoorButtonEnabled", Random.Range(cooldownMin, cooldownMax));
	}
}
