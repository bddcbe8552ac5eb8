/*
 * Animates a javelin bullet that rises, pauses, then falls back onto a C4 bomb and detonates it.
 * LaunchBullet is a coroutine and must be started with StartCoroutine; it plays a sound, moves the
 * bullet up by flyDistance over upTime, waits, flips it to point down, and drops it onto the bomb
 * before exploding the bomb and destroying itself. The two image methods switch which visual is
 * shown.
 */
using UnityEngine;
using System.Collections;

public class JavelinLauncherBulletScript : MonoBehaviour {
	public GameObject BulletImage2D;
	public GameObject BulletImageFPS;
	public AudioClip[] bulletSound;

	public bool lerping = false;

	protected bool relaunchStep = false;
	protected bool midStep = false;
	protected bool endStep = false;
	protected float relaunchTimer = 0.0f;
	protected float midTimer = 0.0f;
	protected float endTimer = 0.0f;
	protected float bulletRelaunchTime;
	protected float bulletMidTime;
	protected float bulletEndTime;
	protected Vector3 bulletInitPos = Vector3.zero;
	protected Vector3 bulletRelaunchPos = Vector3.zero;
	protected Vector3 bulletMidPos = Vector3.zero;
	protected Vector3 bulletHoldPos = Vector3.zero;
	protected Vector3 bulletEndPos = Vector3.zero;

	public virtual void set2DImage(){
		//2D VERSION
		if(BulletImage2D != null)
			BulletImage2D.SetActive(true);
		if(BulletImageFPS != null)
			BulletImageFPS.SetActive(false);
	}

	public virtual void setFPSImage(){
		//FPS VERSION
		if(BulletImage2D != null)
			BulletImage2D.SetActive(false);
		if(BulletImageFPS != null)
			BulletImageFPS.SetActive(true);
	}

	public IEnumerator LaunchBullet(float upTime, float waitTime, float downTime, float flyDistance,
	                                float endScale, C4WeaponScript bomb){
		float timer = 0.0f;
		Vector3 startPosition = this.transform.position;
		AudioController.instance.PlaySound(bulletSound,null);
		while(timer < upTime){
			// Linear rise: at half of upTime the bullet is half of flyDistance above where it
			// started.
			float percent = timer / upTime;
			this.transform.position = startPosition + (percent * flyDistance * Vector3.up);
			timer += Time.deltaTime;
			yield return null;
		}

		yield return new WaitForSeconds(waitTime);

		// Rotating 180 degrees around z turns the bullet to point down for the fall, and endScale
		// is applied to x and y only.
		base.gameObject.transform.rotation = Quaternion.Euler(180 * Vector3.forward);
		base.gameObject.transform.localScale = new Vector3(endScale,endScale,1);

		// The fall is measured from the bomb's position when the fall starts, so the bullet lands
		// on the bomb even if it moved during the rise or wait.
		startPosition = bomb.transform.position;
		timer = downTime;
		// Percent counts down from 1 to 0, e.g. with downTime 1 the bullet starts flyDistance
		// above the bomb and reaches it as the timer runs out.
		while(timer > 0){
			float percent = timer / downTime;
			this.transform.position = startPosition + (percent * flyDistance * Vector3.up);
			timer -= Time.deltaTime;
			yield return null;
		}

		// The bomb explodes before the bullet object is destroyed, so the explosion always follows
		// the fall.
		bomb.Explode();
		Destroy(this.gameObject);
	}

	public virtual void InitializeCustomization(SkinID skinID) {
		return;
	}
}
