/*
 * Runs a rolling-boulder trap: a button starts glowing after a random delay, and tapping it rolls
 * the boulder through the boulderPos waypoints. The rock's collisions feed AttackBoss, and a boss
 * can be hit at most once per roll. When the roll ends, the button resets and the delay starts
 * again.
 */
using UnityEngine;
using System.Collections;

public class RuinsBoulderScript : MonoBehaviour {
	public TouchableObject buttonTouchObject;
	
	public GameObject button;
	public GameObject buttonPressed;
	public GameObject buttonGlow;
		
	public GameObject boulder;
	public Transform[] boulderPos;
	public float[] boulderMoveTimes;
	
	public float damage = 10f;
	public float dropCoins = 5f;
	
	public float shakeIntensity = 0.75f;
	public float shakeDecay = 0.5f;
	
	private bool canPress;
	private bool canHit;
	private bool canAttack;
	
	private AudioSource boulderAudioSource;
	
	void Start () {
		button.SetActive(true);
		buttonGlow.SetActive(false);
		buttonPressed.SetActive(false);
		boulder.SetActive(false);
		
		buttonTouchObject.touchEventDelegate += Touched;
		
		StartCoroutine(ActivateButtonDelayed());
		
		RuinsBoulderRockScript rockScript = boulder.GetComponent<RuinsBoulderRockScript>();
		if (rockScript != null) {
			rockScript.ruinsBoulderScript = this;
		}
		
		for (int i = 0; i < boulderPos.Length; i++) {
			Vector3 pos = boulderPos[i].position;
			// The waypoints are pulled to z -0.5 once at start.
			pos.z = -0.5f;
			boulderPos[i].position = pos;
		}
	}
	
	void Destroy () {
		buttonTouchObject.touchEventDelegate -= Touched;
	}
	
	private IEnumerator ActivateButtonDelayed() {
		// The int overload gives a whole-second delay of 5 to 9 seconds.
		yield return new WaitForSeconds(Random.Range(5, 10));
		buttonGlow.SetActive(true);
		canPress = true;
	}
	
	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition) {
		if (iTouchType == TouchType.Began && canPress) {
			canPress = false;
			StartCoroutine(MoveBoulder());
			
			button.SetActive(false);
			buttonGlow.SetActive(false);
			buttonPressed.SetActive(true);
		}
	}
	
	private IEnumerator MoveBoulder() {
		canAttack = true;
		
		// Extra entries in the longer array are ignored. boulderMoveTimes[0] is never read,
		// because index 0 is only the start point.
		int numPositions = Mathf.Min(boulderPos.Length, boulderMoveTimes.Length);

		boulder.transform.position = boulderPos[0].transform.position;
		boulder.SetActive(true);
		
		if (boulderAudioSource == null) {
			// The looping rolling sound is created once and replayed on later rolls.
			boulderAudioSource = AudioController.instance.PlaySound (SoundEnum.soundStage5BoulderRolling, gameObject);
			if (boulderAudioSource != null) {
				boulderAudioSource.loop = true;
			}
		} else {
			boulderAudioSource.Play();
		}
		
		for (int i = 1; i < numPositions; i++) {
			// Every second leg (i = 2, 4, ...) plays an impact and shakes the camera as the leg
			// starts.
			if (i % 2 == 0) {
				AudioController.instance.PlaySound (SoundEnum.Impact4);
				
				Singleton<MainCameraScript>.instance.shakeCamera(shakeIntensity, shakeDecay);
			}
			
			Utils.MoveTo(boulder, boulderPos[i].localPosition, boulderMoveTimes[i]);
			// Waiting out the tween's duration makes the legs run one after another.
			yield return new WaitForSeconds(boulderMoveTimes[i]);
		}
		
		button.SetActive(true);
		buttonGlow.SetActive(false);
		buttonPressed.SetActive(false);
		
		if (boulderAudioSource != null) {
			boulderAudioSource.Stop();
		}
		
		boulder.SetActive(false);
		
		StartCoroutine(ActivateButtonDelayed());
	}
	
	public void AttackBoss(BodyPart bossBodyPart) {
		if (bossBodyPart != null && bossBodyPart.bossScript != null && canAttack) {
			bossBodyPart.bossScript.AttackBoss(damage, 0.0f, WoundID.Cut, WeaponID.StageWeapon, bossBodyPart, dropCoins, BossActionStateID.Ouch);
			bossBodyPart.bossScript.body.AddForce(new Vector3(0, 1000f, 0), ForceMode.Impulse);
			AudioController.instance.PlaySound (SoundEnum.Impact11);
			// The flag is cleared after one hit and is set again only when the next roll begins.
			canAttack = false;
		}
	}
}
