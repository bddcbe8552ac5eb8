/*
 * Singleton set in Awake that passes a colour and a depth render texture to this object's material
 * as _MainTex and _DepthTex.
 */
using UnityEngine;

public class MaskTextureHelperScript : MonoBehaviour 
{
	
	public static MaskTextureHelperScript instance { get; private set;}
	
	void Awake()
	{
		instance = this;
	}
	
	public void SetRenderTexture(RenderTexture texture,RenderTexture depthTexture)
	{
		GetComponent<MeshRenderer>().material.SetTexture("_MainTex",texture);
		GetComponent<MeshRenderer>().material.SetTexture("_DepthTex",depthTexture);
	}
}
