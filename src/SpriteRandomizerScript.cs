/*
 * Sets the sprite to a random name from imageSpriteNames. Because OnEnable calls Start, the pick
 * repeats every time the object is enabled.
 */
using UnityEngine;
using System;

public class SpriteRandomizerScript : MonoBehaviour {
	public string[] imageSpriteNames;
	
	private tk2dSprite sprite;
	
	void Awake() {
		sprite = GetComponent<tk2dSprite>();
	}

	void Start () {
		// An empty list logs an error and leaves the sprite unchanged.
		if (imageSpriteNames.Length == 0) {
			Debug.LogError("imageSpriteNames for WeaponSprite not set!");

			return;
		}

		int rand = UnityEngine.Random.Range(0, imageSpriteNames.Length);
		
		sprite.SetSprite(imageSpriteNames[rand]);
	}
	
	public void OnEnable() {
		Start();
	}
}
