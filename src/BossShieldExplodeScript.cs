using UnityEngine;

public class BossShieldExplodeScript : MonoBehaviour
{
	public GameObject transparency;
	public SkinnedMeshRenderer bossShieldMaterial;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Alpha is twice the animated height: y 0.25 gives 0.5; below 0.01 it's destroyed.
		bossShieldMaterial.material.SetFloat("_Alpha", transparency.transform.localPosition.y*2);
		if(transparency.transform.localPosition.y < 0.01f){
			Destroy(gameObject);
		}
	}
}
