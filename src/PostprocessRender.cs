/*
 * Holds two render textures and a material; OnPostRender does nothing.
 */
using UnityEngine;

public class PostprocessRender : MonoBehaviour
{
    public RenderTexture postProcessTexture;
    public RenderTexture maskTexture;
    public Material maskMaterial;

    void OnPostRender()
    {

    }
}
