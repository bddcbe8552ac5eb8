/*
 * Exposes the most recently awakened instance statically and sets a given texture as _MainTex on
 * its mesh renderer's material.
 */
using UnityEngine;

public class RenderTextureHelperScript : MonoBehaviour
{
    public static RenderTextureHelperScript instance { get; private set;}

    void Awake()
    {
        instance = this;
    }

	public void SetRenderTexture (RenderTexture texture)
    {
        GetComponent<MeshRenderer>().material.SetTexture("_MainTex", texture);
	}
}
