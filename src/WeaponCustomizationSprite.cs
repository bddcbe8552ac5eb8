/*
 * Shows a customization texture as a second layer (_MainTex2) on a CustomizeSpriteShader material,
 * scaled against the base _MainTex. Start caches the renderer's material and the base texture's
 * size. SetCustomization loads the texture from Resources, reinitializes if the renderer's
 * material changed, then applies the texture, a white color and the scale.
 */
using UnityEngine;

public class WeaponCustomizationSprite : MonoBehaviour
{
	protected Texture texture;
	protected Material mat;
	
	protected WeaponCustomizationID currentCustomization;
	protected bool initialized;
	
	/// <summary>
	/// Pixel size of the base _MainTex, read in Start and used as the numerator of the tiling
	/// scale.
	/// </summary>
	protected float gradientTexX;
	protected float gradientTexY;
	
	protected float textureScale = 1f;	

	protected virtual void Start()
	{
		if(initialized)
		{
			return;
		}
		
		mat = gameObject.GetComponent<Renderer>().material;
		mat.shader = Shader.Find("CustomizeSpriteShader");
		if(mat == null)
		{
			Debug.LogError("Can't find material on " + gameObject.name);
		}
		
		initialized = true;
		
		Texture2D gradientTex = (Texture2D)mat.GetTexture("_MainTex");
		gradientTexX = gradientTex.width;
		gradientTexY = gradientTex.height;
	}
	
	/// <summary>
	/// Needs a texture from an earlier successful SetCustomization. Tiling is textureScale × base
	/// size ÷ skin size on each axis; a 256-wide base, a 512-wide skin and scale 1 give 0.5.
	/// </summary>
	public virtual void SetTextureScale(float newScale)
	{
		textureScale = newScale;
		
		float scaleValX = gradientTexX / texture.width;
		float scaleValY = gradientTexY / texture.height;
		mat.SetTextureScale("_MainTex2", new Vector2(textureScale * scaleValX, textureScale * scaleValY));
	}
	
	public virtual void SetCustomization(WeaponCustomizationID iCustomization)
	{
		if(iCustomization == WeaponCustomizationID.None)
		{
			GetComponent<Renderer>().enabled = false;
			return;
		}
		
		GetComponent<Renderer>().enabled = true;
		
		currentCustomization = iCustomization;
		
		texture = GetCustomizationFrom(iCustomization);
		
		if(texture == null)
		{
			Debug.LogError("Can't find skin texture " + iCustomization);
			return;
		}
		
		// Other code can swap Renderer.material. Comparing it with the cached instance and
		// rerunning Start rebinds the shader and base size to the current material.
		if(mat == null)
		{
			Start();
		}
		else
		{
			Material newMat = gameObject.GetComponent<Renderer>().material;
			if(newMat != mat)
			{
				initialized = false;
				Start ();
			}
		}
		
		if(GameModel.isTestMode)
		{
			Debug.Log("Settign texture to: " + iCustomization);
		}
		
		mat.SetTexture("_MainTex2", texture);
		
		mat.SetColor("_Color", Color.white);
		
		float scaleValX = gradientTexX / texture.width;
		float scaleValY = gradientTexY / texture.height;
		mat.SetTextureScale("_MainTex2", new Vector2(textureScale * scaleValX, textureScale * scaleValY));
	}

	public void SetMatColor(Color color)
	{
		if(!initialized)
		{
			Start();
		}
		mat.color = color;
	}
	
	/// <summary>
	/// The path is WeaponCustomizations/ followed by the enum name; the result is null for None or
	/// for a missing resource.
	/// </summary>
	public Texture GetCustomizationFrom(WeaponCustomizationID iCustomization)
	{
		if(iCustomization == WeaponCustomizationID.None)
		{
			return null;
		}
		
		Texture returnTex = Resources.Load("WeaponCustomizations/" + iCustomization) as Texture;
		
		if(!returnTex)
		{
			Debug.LogError("Could not find Customization");
		}
		
		return returnTex;
	}
}
