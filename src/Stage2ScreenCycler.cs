/*
 * Cross-fades three screen sprites in the order 1, 2, 3, 1, holding each for a random 5 to 15
 * seconds and fading over 5 seconds, then restarts itself to loop. Each fade activates the
 * incoming sprite first. Afterwards it makes the outgoing sprite transparent and inactive and
 * snaps the incoming one to white, since the loop stops just short of percent 1.
 */
using System.Collections;
using UnityEngine;

public class Stage2ScreenCycler : MonoBehaviour
{
	public tk2dSprite sprite1;
	public tk2dSprite sprite2;
	public tk2dSprite sprite3;

	// Use this for initialization
	void Start ()
	{
		// Vector4.zero converts to a colour with zero alpha, so each fade-in starts invisible.
		sprite2.color = Vector4.zero;
		sprite2.gameObject.SetActive (false);
		sprite3.color = Vector4.zero;
		sprite3.gameObject.SetActive (false);

		StartCoroutine (CycleScreens ());
	}

	IEnumerator CycleScreens ()
	{
		yield return new WaitForSeconds (Random.Range (5f, 15f));

		float timer = 0f;
		float time = 5f;

		sprite2.gameObject.SetActive (true);
		while (timer < time) {
			// Alphas mirror each other; 2.5 s into the fade, both sprites sit at half alpha.
			float percent = timer / time;
			sprite1.color = new Color (1f, 1f, 1f, (1f - percent));
			sprite2.color = new Color (1f, 1f, 1f, (percent));

			timer += Time.deltaTime;
			yield return null;
		}

		sprite1.color = Vector4.zero;
		sprite1.gameObject.SetActive (false);

		sprite2.color = Color.white;


		yield return new WaitForSeconds (Random.Range (5f, 15f));

		timer = 0f;

		sprite3.gameObject.SetActive (true);
		while (timer < time) {
			float percent = timer / time;
			sprite2.color = new Color (1f, 1f, 1f, (1f - percent));
			sprite3.color = new Color (1f, 1f, 1f, (percent));

			timer += Time.deltaTime;
			yield return null;
		}

		sprite2.color = Vector4.zero;
		sprite2.gameObject.SetActive (false);

		sprite3.color = Color.white;

		yield return new WaitForSeconds (Random.Range (5f, 15f));

		timer = 0f;

		sprite1.gameObject.SetActive (true);
		while (timer < time) {
			float percent = timer / time;
			sprite3.color = new Color (1f, 1f, 1f, (1f - percent));
			sprite1.color = new Color (1f, 1f, 1f, (percent));

			timer += Time.deltaTime;
			yield return null;
		}

		sprite3.color = Vector4.zero;
		sprite3.gameObject.SetActive (false);

		sprite1.color = Color.white;

		StartCoroutine (CycleScreens ());
	}
}
