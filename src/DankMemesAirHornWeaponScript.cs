/*
 * Places an air horn beside the boss, facing it, and rocks it back and forth without end; it
 * extends DankMemesTriggerWeapon. Start picks the side, and the Wobble coroutine rotates it about
 * Z through repeated cycles.
 */
using UnityEngine;
using System.Collections;

public class DankMemesAirHornWeaponScript : DankMemesTriggerWeapon {
	public GameObject psGO;

	void Start() {
		//Decide which side of the screen to spawn
		Vector3 bossPosition = Singleton<BossController>.instance.GetLocalBoss().head.transform.position;
		// Spawned right of the boss head: mirror the horn, turn the particle object 180° about Y,
		// and push it 2.5 further right. Otherwise it moves 2.5 left.
		if (transform.position.x > bossPosition.x) {
			transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
			psGO.transform.localRotation = Quaternion.Euler (new Vector3(0,180,0));
			transform.position += 2.5f * Vector3.right;
		}
		else {
			transform.position -= 2.5f * Vector3.right;
		}

		//Start Wobble
		StartCoroutine(Wobble(20.0f, 1.0f));
	}

	/// <summary>
	/// Each cycle goes from 0 to +wobbleAmount, back through 0 to -wobbleAmount, then returns to 0.
	/// At speed 1 that takes 0.1 + 0.2 + 0.1 = 0.4 s, and higher wobbleSpeed shortens it.
	/// </summary>
	private IEnumerator Wobble(float wobbleAmount, float wobbleSpeed) {
		Vector3 startRotation = transform.rotation.eulerAngles;

		float wobbleTime = 0.1f;
		float wobbleTimer = 0.0f;
		
		while (wobbleTimer < wobbleTime) {
			float percent = wobbleTimer / wobbleTime;
			transform.rotation = Quaternion.Euler(startRotation + (percent * wobbleAmount * Vector3.forward));
			wobbleTimer += wobbleSpeed * Time.deltaTime;
			yield return null;
		}

		wobbleTimer = wobbleTime;
		while (wobbleTimer > -wobbleTime) {
			float percent = wobbleTimer / wobbleTime;
			transform.rotation = Quaternion.Euler(startRotation + (percent * wobbleAmount * Vector3.forward));
			wobbleTimer -= wobbleSpeed * Time.deltaTime;
			yield return null;
		}
		
		wobbleTimer = -wobbleTime;
		while (wobbleTimer < 0.0f) {
			float percent = wobbleTimer / wobbleTime;
			transform.rotation = Quaternion.Euler(startRotation + (percent * wobbleAmount * Vector3.forward));
			wobbleTimer += wobbleSpeed * Time.deltaTime;
			yield return null;
		}
		// Starts a new cycle as a fresh coroutine, which reads its start rotation again.
		StartCoroutine(Wobble(wobbleAmount, wobbleSpeed));
	}
}
