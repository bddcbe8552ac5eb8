/*
 * When a body part enters the trigger, runs a security sequence. An alarm sounds and the light
 * flashes six times, then a guard slides in from 4 units left over 0.35 s, waits 2.5 s, slides
 * back and is hidden. isDoingSequence stays true for another 25 s, so triggers during the sequence
 * or that wait are ignored.
 */
using System.Collections;
using UnityEngine;

public class Stage2SecurityGate : MonoBehaviour
{
	public GameObject lightObject;
	public GameObject securityGuardGO;

	bool isDoingSequence;

	Vector3 guardInPos;
	Vector3 guardOutPos;

	// Use this for initialization
	void Start ()
	{
		lightObject.SetActive (false);

		// Guard's rest spot; the out position is the same point shifted 4 units left.
		guardInPos = securityGuardGO.transform.localPosition;

		guardOutPos = guardInPos;
		guardOutPos.x -= 4f;

		securityGuardGO.transform.position = guardOutPos;

		securityGuardGO.SetActive (false);
	}

	void OnTriggerEnter(Collider iCollider) {
		if (iCollider.gameObject.tag == GameConstants.TAG_BODY_PART) {
			if (isDoingSequence == false) {
				StartSequence ();
			}
		}
	}

	void StartSequence ()
	{
		if (isDoingSequence == false) {
			StartCoroutine (DoSecurityGuardSequence ());
		}
	}

	IEnumerator DoSecurityGuardSequence ()
	{
		isDoingSequence = true;
		Debug.Log ("Start Security Sequence");

		AudioController.instance.PlaySound (SoundEnum.Alarm0, 0.25f);

		// Six on/off cycles of 0.3 s each, 3.6 s in total.
		for (int i = 0; i < 6; i++) {
			lightObject.SetActive (true);
			yield return new WaitForSeconds (0.3f);

			lightObject.SetActive (false);
			yield return new WaitForSeconds (0.3f);
		}

		AudioController.instance.PlaySound (SoundEnum.Swing2, securityGuardGO, 1f);

		securityGuardGO.SetActive (true);

		float adjustTime = 0.35f;
		float adjustTimer = 0f;

		while (adjustTimer < adjustTime) {
			// The timer advances before the Lerp, and Vector3.Lerp clamps t to 1, so the last
			// frame lands exactly on guardInPos.
			adjustTimer += Time.deltaTime;
			securityGuardGO.transform.localPosition = Vector3.Lerp (guardOutPos, guardInPos, adjustTimer / adjustTime);

			yield return null;
		}

		AudioController.instance.PlaySound (SoundEnum.MailMan, securityGuardGO, 1f);

		yield return new WaitForSeconds (2.5f);

		AudioController.instance.PlaySound (SoundEnum.Swing2, securityGuardGO, 1f);

		adjustTimer = 0f;

		while (adjustTimer < adjustTime) {
			adjustTimer += Time.deltaTime;
			securityGuardGO.transform.localPosition = Vector3.Lerp (guardInPos, guardOutPos, adjustTimer / adjustTime);

			yield return null;
		}

		securityGuardGO.SetActive (false);

		// Wait before another body part can trigger the sequence.
		yield return new WaitForSeconds (25f);

		isDoingSequence = false;
		Debug.Log ("End Security Sequence");
	}
}
