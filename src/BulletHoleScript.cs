/*
 * Tints and sizes a bullet-hole sprite on spawn to match the chosen blood option, or removes it
 * when no entry matches that option.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletHoleScript : MonoBehaviour 
{
	[System.Serializable]
	public class BulletHoleBloodColorPair
	{
		public BloodID bloodID;
		public Color[] holeColors = {Color.white};
	}
	public tk2dSprite mySprite;
	public List<BulletHoleBloodColorPair> pairs;
	private void Start()
	{
		BulletHoleBloodColorPair bchp = null;
		
		foreach (BulletHoleBloodColorPair p in pairs) 
		{
			if (p.bloodID == GameModel.instance.optionBloodID) 
			{
				bchp = p;
				break;
			}	
		}
		// With no pair for the current blood option, the hole is destroyed instead of shown.
		if (bchp == null) 
		{
			Destroy(gameObject);
			return;
		}
		mySprite.color = bchp.holeColors[Random.Range(0, bchp.holeColors.Length)];
		mySprite.scale = Random.Range(0.6f, 1f)*Vector3.one;
	}
}
