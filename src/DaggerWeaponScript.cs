using UnityEngine;

public class DaggerWeaponScript : HeldWeaponScript {

	public GameObject[] trails;

	//Shows only the swipe trail of the current weapon level
	protected override void OnTouchBegan(TouchableObject touchedObject, int touchIndex, Vector3 position) {
		trails [0].SetActive (false);
		trails [1].SetActive (false);
		trails [weaponLevel].SetActive (true);
		base.OnTouchBegan (touchedObject, touchIndex, position);
	}

}
