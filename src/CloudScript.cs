/*
 * Repeatedly resets a cloud to x = startX at a random height and slides it 26 units left over a
 * randomized duration, starting after delayStart seconds.
 */
using UnityEngine;
using System.Collections;

public class CloudScript : MonoBehaviour {

	// Initial position of X
	public float startX = 13f;
	// Initial position of Y
	public float startYMax =  4;
	public float startYMin = -1;

	// Duration of cloud
	public float cloudDuration = 10f;

	public float cloudPlusMinus = 3;

	public float delayStart;

	// Use this for initialization
	void Start () {
		Vector3 temp = transform.position;
		temp.x = startX;
		temp.y = Random.Range(startYMin, startYMax);
		transform.position = temp;

		StartCoroutine ("DelayStart");
	}

	IEnumerator DelayStart ()
	{
		yield return new WaitForSeconds (delayStart);

		RepeatCloud ();
	}

	private void RepeatCloud()
	{
		// The period of cloudDuration + cloudPlusMinus (13 seconds by default) matches the longest
		// slide, 10 + 3, so a new pass never starts before the last one can finish.
		InvokeRepeating ("StartCloud", 0, cloudDuration + cloudPlusMinus);
	}

	private void StartCloud()
	{
		Vector3 temp = transform.position;
		temp.x = startX;
		temp.y = Random.Range(startYMin, startYMax);
		transform.position = temp;

		Utils.MoveBy(gameObject, new Vector3(-26, 0, 0f), cloudDuration+Random.Range(-cloudPlusMinus, cloudPlusMinus));
	}
}
