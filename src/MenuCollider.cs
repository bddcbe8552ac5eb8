/*
 * Moves this object under the HUD's menuPosGO when it starts.
 */
using UnityEngine;

public class MenuCollider : MonoBehaviour {

	void Start () 
	{
        this.transform.SetParent(Singleton<HUD>.instance.menuPosGO.transform);

	}
}
