/*
 * Drives one barrel. RotateTo aims it at a point with a short tween, stops the wobble and puffs
 * smoke once the turn ends. SetSpinning switching from off to on fires a bang, shakes the camera,
 * pulses the barrel's scale and sets canShoot on the shared manager.
 */
using UnityEngine;
using System.Collections;

public class DKBarrels : MonoBehaviour{
	private Quaternion initRotation;

	public ParticleSystem smokePS;
	public GameObject bangPS;
	private float rotateTime = 0.1f;
	private bool isSpinning;
	private Vector3 bangPos;
	public DKBarrelsWeaponManager barrelManager;

	void Start() {
		initRotation = this.transform.rotation;
		bangPos = transform.position;
		bangPos.z -= 0.1f;
	}

	void Update() {
		if(isSpinning) {
			// PingPong at 64 degrees per second over 0..30, minus 15, swings between -15 and +15
			// degrees, so one sweep takes about 0.47 s; it builds on initRotation from Start, not
			// on the last RotateTo result.
			transform.rotation = initRotation * Quaternion.AngleAxis(Mathf.PingPong(Time.time*(360/5.625f), 30.0f) - 15.0f,Vector3.forward);
		}
	}

	public void SetSpinning(bool isSpinning) {
		if(isSpinning && !this.isSpinning) {
			Instantiate(bangPS, bangPos, Quaternion.identity);
			Singleton<CameraController>.instance.ShakeCamera(0.25f,0.1f);
			StartCoroutine(GrowShrinkBarrel());
			barrelManager.canShoot = true;
		}
		this.isSpinning = isSpinning;
	}

	public void RotateTo(Vector3 direction){	
		Vector3 diff = direction - gameObject.transform.position;
		Vector3 lookRotation = Quaternion.LookRotation(Vector3.forward, diff).eulerAngles;
		
		lookRotation.z -= 90;	// since unity angles are FAKED (since the lookrotation is 0 is always at the angle of the object
		Utils.RotateTo(gameObject, lookRotation, rotateTime);
		this.isSpinning = false;

		StartCoroutine(DelayedSmoke());
	}

	private IEnumerator DelayedSmoke(){
		yield return new WaitForSeconds(rotateTime);
		smokePS.Play();
	}

	private IEnumerator GrowShrinkBarrel(){
		Utils.ScaleTo(gameObject, new Vector3(1.2f,1.2f,1f),0.1f);
		yield return new WaitForSeconds(0.1f);
		Utils.ScaleTo(gameObject, Vector3.one, 0.1f);
	}
}
