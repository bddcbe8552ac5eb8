/*
 * Applies a weapon skin to an LWF-rendered sprite by writing textures and scale values into the
 * LWF factory's material properties. SetCustomization first calls Init, which loads a gradient
 * texture from Resources next to the sprite's animation bytes path and records its size. If the
 * factory is not ready, SetCustomization stores the requested ID and calls itself again through
 * Invoke after 0.3 seconds. The ratio of gradient size to skin size, times textureScale, becomes
 * _X/_Y, and SetTextureScale recomputes these from the stored skin texture.
 */
using UnityEngine;

public class WeaponCustomizationSpriteLWF : WeaponCustomizationSprite {
	public WeaponID weaponID;
	private LWF.UnityRenderer.Factory factory;
	
	/// <summary>
	/// Keeps the ID requested while the factory was unavailable, so the parameterless overload run
	/// later by Invoke can replay it.
	/// </summary>
	private WeaponCustomizationID tempID;
	/// <summary>
	/// Retry budget: each deferred attempt decrements it, so at most three delayed retries happen;
	/// once it reaches zero the method carries on even if Init failed.
	/// </summary>
	private int counter = 3;
	
	protected bool Init() {
		factory = GetComponent<LWFSprite>().factory;
		if(factory == null)
			return false;
		
		LWFSprite lwf = GetComponent<LWFSprite>();
		
		// The gradient must sit in Resources at the animation path plus "_gradient"; its width and
		// height feed the _X/_Y ratios.
		Texture2D tex = (Texture2D)Resources.Load(lwf.animationBytesPath + "_gradient");
		factory.SetMaterialProperty("_MainTex2", tex);
		
		gradientTexX = tex.width;
		gradientTexY = tex.height;
		
		initialized = true;
		return true;
	}
	
	public override void SetTextureScale(float newScale) {
		textureScale = newScale;
		// For example, a 256-wide gradient over a 128-wide skin at scale 1 gives _X = 2.
		float xScale = gradientTexX/texture.width;
		float yScale = gradientTexY/texture.height;
		if(factory != null) {
			factory.SetMaterialProperty("_X", textureScale*xScale);
			factory.SetMaterialProperty("_Y", textureScale*yScale);
		}
	}
	
	/// <summary>
	/// Invoke can only call a method by name with no arguments, hence this overload.
	/// </summary>
	private void SetCustomization() {
		SetCustomization(tempID);
	}
	
	public override void SetCustomization(WeaponCustomizationID iCustomization) {
		if(!Init() && counter > 0) {
			counter--;
			tempID = iCustomization;
			Invoke("SetCustomization",0.3f);
			return;
		}
		if(factory == null)
			factory = GetComponent<LWFSprite>().factory;
		if(factory != null)
		{
			// None only switches the gradient off, leaving currentCustomization and _MainTex3 as
			// they were.
			if(iCustomization == WeaponCustomizationID.None)
				factory.SetMaterialProperty("_UseGradient", 0f);
			else {
				factory.SetMaterialProperty("_UseGradient", 1f);
				currentCustomization = iCustomization;
				
				texture = GetCustomizationFrom(iCustomization);
				if(texture == null) {
					Debug.LogError("Can't find skin texture "+iCustomization);
					// Returns after logging, with _UseGradient already 1 and the earlier _X, _Y
					// and _MainTex3 still set.
					return;
				}
				float xScale = gradientTexX/texture.width;
				float yScale = gradientTexY/texture.height;
				
				factory.SetMaterialProperty("_X",textureScale*xScale);
				factory.SetMaterialProperty("_Y", textureScale*yScale);
				
				
				factory.SetMaterialProperty("_MainTex3", texture);
			}
		}
	}
}
