/*
 * Every 45 to 60 seconds, starts moving the submarine to the opposite side over 45 seconds,
 * flipping the sprite to match its heading. It starts on the right, so the next trip begins 0 to
 * 15 s after it arrives.
 */
using UnityEngine;
using System.Collections;

public class SubmarineScript : MonoBehaviour
{
	public tk2dSprite subSprite;

	private Vector3 LEFT_SIDE = new Vector3(-11, -0.5f, 0.16f);
	private Vector3 RIGHT_SIDE = new Vector3(11, -0.5f, 0.16f);

	private bool onRightSide = true;

	void Start()
	{
		StartCoroutine("MoveSubmarineAcrossScreen");
	}

	IEnumerator MoveSubmarineAcrossScreen()
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(45f, 60f));
			if(onRightSide)
			{
				subSprite.FlipX = false;
				Utils.MoveTo(gameObject, LEFT_SIDE, 45f);
				onRightSide = false;
			}
			else
			{
				subSprite.FlipX = true;
				Utils.MoveTo(gameObject, RIGHT_SIDE, 45f);
				onRightSide = true;
			}

		}
	}
}
