/*
 * Half a second after start, plays the water sound and tells the water volume to move its water
 * in.
 */
using UnityEngine;
using System.Collections;

public class WaterStartScript : MonoBehaviour
{
	public WaterVolumeScript waterVolume;


	void Start()
	{
		StartCoroutine("MoveWaterInSoon");
	}

	IEnumerator MoveWaterInSoon()
	{
		yield return new WaitForSeconds(0.5f);
		AudioController.instance.PlaySound(SoundEnum.soundStage13Water);
		waterVolume.MoveWaterIn();
	}
}
