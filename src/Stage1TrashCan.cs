/*
 * Drives a touchable trash can that shows one more trash ball on each touch end. On the touch
 * after all balls are shown, it hides them and launches a paper weapon from each ball's position.
 * activeTrashes counts the shown balls and indexes trashBalls, so balls appear in list order.
 * Every touch also shakes the can through ShakeTrash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage1TrashCan : MonoBehaviour {
	public TouchableObject touchableObject;
	public GameObject paperWeaponPrefab;
	public List<GameObject> trashBalls;

	/// <summary>
	/// Number of balls shown, from 0 up to trashBalls.Count.
	/// </summary>
	int activeTrashes;

	// Use this for initialization
	void Start () {
		foreach (GameObject trashGO in trashBalls) {
			trashGO.SetActive(false);
		}
		touchableObject.touchEventDelegate+=HandleTouch;
	}

	void OnDestroy () {
		touchableObject.touchEventDelegate-=HandleTouch;
	}

	void HandleTouch (int touchIndex, TouchType touchType, Vector3 position) {
		if (touchType == TouchType.Ended) {
			StartCoroutine(ShakeTrash(-15f));
			// With 3 balls, touches 1 to 3 show one ball each, and touch 4 throws all three and
			// resets the count to 0.
			if (activeTrashes>=trashBalls.Count) {
				foreach (GameObject trashGO in trashBalls) {
					trashGO.SetActive(false);
					GameObject paperWeapon = (GameObject)Instantiate(paperWeaponPrefab, trashGO.transform.position, trashGO.transform.rotation);
					paperWeapon.GetComponent<Stage1ThrownWeapon>().InitWeapon(1);		
					paperWeapon.transform.position = new Vector3(paperWeapon.transform.position.x,paperWeapon.transform.position.y,-0.5f);
					// Force points up and to the right (x:y of 1:3), scaled by 300 to 450, after
					// the weapon is moved to z = -0.5.
					paperWeapon.GetComponent<Rigidbody>().AddForce(Random.Range(300f,450f)*new Vector3(1f,3f,0), ForceMode.Acceleration);

				} 
				activeTrashes = 0;
			} else {
				AddATrash();
			}
		}
	}

	void AddATrash() {
		trashBalls[activeTrashes].SetActive(true);
		activeTrashes++;
		StartCoroutine(ShakeTrash(-5f));
	}

	IEnumerator ShakeTrash(float shakeyness) {
		float shakeTime = 0.24f;
		float sinCycles = 2*Mathf.PI*2;
		float shakeTimer = 0f;
		AudioController.instance.PlaySound(SoundEnum.Shuffle0);
		while (shakeTimer < shakeTime) {
			shakeTimer += Time.deltaTime;
			// Two full sine cycles over 0.24 s, peaking at shakeyness degrees. A touch that adds a
			// ball runs a -15 and a -5 shake at once, both writing the rotation each frame.
			transform.rotation = Quaternion.Euler(shakeyness * Mathf.Sin(shakeTimer/shakeTime * sinCycles)*Vector3.forward);
			yield return null;
		}
		transform.rotation = Quaternion.identity;
	}
}
