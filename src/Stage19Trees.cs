/*
 * Sways all trees together every 0.33 s by stepping one shared angle, applied on X and Y, and
 * reverses after a 0.1 s pause at either limit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage19Trees : MonoBehaviour 
{
	public List<tk2dSprite> trees;

	private int currentRot = 0;
	public int rotAmount = 2;
	public int maxRot = 18;
	public int minRot = -16;

	void Start () 
	{
		StartCoroutine(MoveTrees());
	}

	private IEnumerator MoveTrees()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.33f);

			currentRot += rotAmount;
			foreach (tk2dSprite tree in trees)
			{
				tree.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(currentRot, currentRot, 0.0f));
			}

			// With the defaults the angle climbs 0→18 in 9 steps, then swings between 18 and -16
			// in steps of 2.
			if (currentRot >= maxRot)
			{
				yield return new WaitForSeconds(0.1f);
				rotAmount *= -1;
			}
			if (currentRot <= minRot)
			{
				yield return new WaitForSeconds(0.1f);
				rotAmount *= -1;
			}
		}
	}
}
