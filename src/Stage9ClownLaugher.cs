/*
 * Makes the referenced clown laugh every 15 to 27 seconds for the life of the object. Unlocking
 * the feature adds one immediate laugh without resetting that timer.
 */
using System;
using System.Collections;
using UnityEngine;

public class Stage9ClownLaugher : StageFeatureScript
{
	private void Start()
	{
		base.StartCoroutine(this.WaitToLaugh());
	}

	protected override void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked();
		this.theClown.MakeClownLaugh();
	}

	private IEnumerator WaitToLaugh()
	{
		for (;;)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(15f, 27f));
			this.theClown.MakeClownLaugh();
		}
	}

	public Stage9Clown theClown;
}
