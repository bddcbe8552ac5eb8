/*
 * Hides its own mesh at start and reports body-part trigger contact through OnBossTouch and
 * OnBossLeave; the light counts as boss-collidable only when it has a BoxCollider.
 */
using System;
using UnityEngine;

public class FloorLight : MonoBehaviour {
	public Action<FloorLight> OnBossTouch;
	public Action<FloorLight> OnBossLeave;

	/// <summary>
	/// Pairs touch and leave: the first body part entering fires OnBossTouch, and the next one
	/// leaving fires OnBossLeave even if other parts remain inside.
	/// </summary>
	private bool alreadyCollided = false;

	public bool isBossCollidable { get; private set; }

	public MeshRenderer meshRend { get; private set; }

	// Use this for initialization
	void Start () {
		meshRend = GetComponent<MeshRenderer> ();
		meshRend.enabled = false;

		if (GetComponent<BoxCollider>() == null) {
			isBossCollidable = false;
		} else {
			isBossCollidable = true;
		}
	}

	void OnTriggerEnter(Collider collision) {
		if (collision.gameObject.CompareTag(GameConstants.TAG_BODY_PART) && OnBossTouch != null && !alreadyCollided) {
			alreadyCollided = true;
			OnBossTouch (this);
		}
	}

	void OnTriggerExit(Collider collision) {
		if (collision.gameObject.CompareTag(GameConstants.TAG_BODY_PART) && OnBossLeave != null && alreadyCollided) {
			alreadyCollided = false;
			OnBossLeave (this);
		}
	}
}
