/*
 * Cycles three screen sprites in the order 1, 2, 3 and back to 1. It shows the next sprite and
 * hides the current one after each random 5 to 15 second wait.
 */
using UnityEngine;
using System.Collections;

public class Stage29ScreenCycler : MonoBehaviour
{
	public tk2dSprite sprite1;
	public tk2dSprite sprite2;
	public tk2dSprite sprite3;

	// Use this for initialization
	void Start ()
	{
		sprite2.gameObject.SetActive (false);
		sprite3.gameObject.SetActive (false);

		StartCoroutine (CycleScreens ());
	}

	IEnumerator CycleScreens ()
	{
		yield return new WaitForSeconds (Random.Range (5f, 15f));

		sprite2.gameObject.SetActive (true);
		sprite1.gameObject.SetActive (false);

		yield return new WaitForSeconds (Random.Range (5f, 15f));

		sprite3.gameObject.SetActive (true);
		sprite2.gameObject.SetActive (false);

		yield return new WaitForSeconds (Random.Range (5f, 15f));

		sprite1.gameObject.SetActive (true);
		sprite3.gameObject.SetActive (false);

		// Starts a fresh copy of itself so the cycle repeats for as long as the object lives.
		StartCoroutine (CycleScreens ());
	}
}
