/*
 * Alternates smoke and harp. While enabled, after a random wait one smoke object starts emitting
 * and becomes touchable. Touching it stops the smoke and activates the harp at a random listed
 * position. When the harp despawns, the next smoke is scheduled, using the onDespawn hook added
 * once in Awake.
 */
using UnityEngine;

public class Stage26SmokeHarps : StageFeatureScript {

	public GameObject[] smokes;
	private GameObject smoke;

	public float smokeAppearTimeMin;
	public float smokeAppearTimeMax;

	private void Awake() {
		this.harp.onDespawn += this.HarpDespawned;
	}

	protected override void OnFeatureEnabled() {
		base.OnFeatureEnabled();

		// Cancelling first stops re-enabling from queuing a second smoke.
		CancelInvoke("ProduceSmoke");

		this.Invoke("ProduceSmoke", UnityEngine.Random.Range(this.smokeAppearTimeMin, this.smokeAppearTimeMax));
	}

	private void ProduceSmoke() {
		this.smoke = this.smokes[UnityEngine.Random.Range(0, this.smokes.Length)];
		this.smoke.GetComponent<BoxCollider>().enabled = true;
		this.smoke.GetComponent<TouchableObject>().touchEventDelegate += SmokeTouched;
		this.smoke.GetComponentInChildren<ParticleSystem>().enableEmission = true;
	}

	private void SmokeTouched(int touchIndex, TouchType touchType, Vector3 position) {
		this.smoke.GetComponent<BoxCollider>().enabled = false;
		this.smoke.GetComponent<TouchableObject>().touchEventDelegate -= SmokeTouched;
		this.smoke.GetComponentInChildren<ParticleSystem>().enableEmission = false;

		// Picks one of harpPos at random.
		this.harp.transform.position = this.harpPos[UnityEngine.Random.Range(0, this.harpPos.Length)].position;
		// Keeps x and y but puts the harp at z 0.1.
		this.harp.transform.position = new Vector3 (this.harp.transform.position.x, this.harp.transform.position.y, 0.1f);
		this.harp.gameObject.SetActive(true);
	}

	private void HarpDespawned() {
		// Cancels any pending smoke so that only one is scheduled at a time.
		CancelInvoke("ProduceSmoke");
		
		this.Invoke("ProduceSmoke", UnityEngine.Random.Range(this.smokeAppearTimeMin, this.smokeAppearTimeMax));
	}

	public Stage26Harp harp;
	public Transform[] harpPos;
}
