/*
 * Every 0.33 s, drifts each cloud right and down; when a cloud falls below y 2.5, it sends the
 * cloud back up and gives it a random sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Stage19Clouds : MonoBehaviour 
{

	public List<tk2dSprite> clouds;

// Use this for initialization
	void Start () 
	{
		StartCoroutine(MoveClouds());
	}
	
	IEnumerator MoveClouds () 
	{
		while (true)
		{
			yield return new WaitForSeconds(0.33f);

			foreach (tk2dSprite cloud in clouds)
			{
				cloud.transform.position += new Vector3(0.2f, -0.1f, 0);
				if (cloud.transform.position.y < 2.5f)
				{
					// This undoes 50 steps, a shift of (-10, +5), and the integer
					// Random.Range(1,4) picks suffix 1, 2 or 3.
					cloud.transform.position -= new Vector3(0.2f, -0.1f, 0) * 50f;
					cloud.SetSprite("Stage19Cloud" + UnityEngine.Random.Range(1,4).ToString());
				}

			}
		}
	}
}
