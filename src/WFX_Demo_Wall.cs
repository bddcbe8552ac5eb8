/*
 * Spawns a demo particle where a click hits this wall, facing out along the surface normal.
 */
using UnityEngine;

public class WFX_Demo_Wall : MonoBehaviour {

	public WFX_Demo_New demo;

	// Spawns a particle where the wall is clicked
	void OnMouseDown () {
		RaycastHit hit = new RaycastHit();
		// Raycasts against this collider only, up to 9999 units.
		if (GetComponent<Collider>().Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 9999f))
		{
			GameObject particle = demo.spawnParticle();
			particle.transform.position = hit.point;
			particle.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
		}
	}
}
