/*
 * Text mesh that applies one uniform size to its scale on Awake. Because of ExecuteInEditMode,
 * that also runs in the editor.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[AddComponentMenu("Jalrano/Text/tk2dTextMesh")]
public class GHSpriteText : tk2dTextMesh, tk2dRuntime.ISpriteCollectionForceBuild
{
	public float size = 1;
	
	public void Awake()
	{
		SetSize(size);
	}
	
	public void SetSize(float iSize)
	{
		// Writes the same value to all three axes, so a size of 2 gives a scale of (2, 2, 2).
		scale = new Vector3(iSize, iSize, iSize);
	}
}

/// <summary>
/// Serializable subclass that adds no members to tk2dTextMeshData.
/// </summary>
[System.Serializable]
public class GHtk2dTextMeshData : tk2dTextMeshData
{
}
