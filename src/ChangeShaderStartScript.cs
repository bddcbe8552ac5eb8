/*
 * On start, swaps the mesh renderer's shader for one looked up by name.
 */
using UnityEngine;

public class ChangeShaderStartScript : MonoBehaviour {
	public string newShaderName;
	
	void Start () {
		if (newShaderName != null) {
				GetComponent<MeshRenderer>().material.shader = Shader.Find(newShaderName);
		}
	}
}
