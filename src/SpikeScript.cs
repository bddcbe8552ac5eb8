/*
 * Repeatedly thrusts a randomly chosen spike out from a randomly chosen start point with an
 * elastic ease, pulls it back and plays a slice sound. Each cycle lasts 3 seconds (0.5 + 0.05 +
 * 2.45).
 */
using System;
using System.Collections;
using UnityEngine;

public class SpikeScript : MonoBehaviour
{
	private void Start()
	{
		base.StartCoroutine("PlayAttackEnum");
	}

	private IEnumerator PlayAttackEnum()
	{
		for (;;)
		{
			// Spike and start point are picked independently, but moveX is read with the spike
			// index, so moveX needs at least as many entries as spikes.
			int rndSpike = UnityEngine.Random.Range(0, this.spikes.Length);
			int rndStartPoint = UnityEngine.Random.Range(0, this.startPoints.Length);
			this.spikes[rndSpike].transform.position = this.startPoints[rndStartPoint].position;
			Vector3 moveBy = new Vector3(-this.moveX[rndSpike], 0f, 0f);
			Utils.MoveBy(this.spikes[rndSpike], moveBy, 0.5f, 0f, EZAnimation.EASING_TYPE.ElasticOut, null, null);
			yield return new WaitForSeconds(0.5f);
			Utils.MoveBy(this.spikes[rndSpike], -moveBy, 1.5f);
			yield return new WaitForSeconds(0.05f);
			AudioController.instance.PlaySound(SoundEnum.Slice3, null, 1f);
			yield return new WaitForSeconds(2.45f);
		}
	}

	public GameObject[] spikes;

	public Transform[] startPoints;

	public float[] moveX;
}
