/*
 * Throws two box weapons from a disrupted shelf row, spawned half a unit above and below the row.
 * Each box is given a random impulse and spin. Rows on the left throw ids 6 to 9 (the blue boxes)
 * rightward; rows on the right throw ids 1 to 5 leftward.
 */
using UnityEngine;

public class Stage2DisplayShelfFeature : MonoBehaviour {

	public GameObject boxPrefab;

	public void ThrowBox (Stage2DisplayShelfGameRow row) {
		GameObject boxGO = Instantiate (boxPrefab, new Vector3 (row.transform.position.x, row.transform.position.y + 0.5f, 0.1f), Quaternion.identity) as GameObject;
		Stage2BoxWeapon weapon = boxGO.GetComponent<Stage2BoxWeapon> ();

		GameObject boxGO2 = Instantiate (boxPrefab, new Vector3 (row.transform.position.x, row.transform.position.y - 0.5f, 0.1f), Quaternion.identity) as GameObject;
		Stage2BoxWeapon weapon2 = boxGO2.GetComponent<Stage2BoxWeapon> ();

		if (row.onRight == false) {
			weapon.InitWeapon (1);
			weapon2.InitWeapon (1);

			// Integer Random.Range excludes its maximum, so this yields ids 6 to 9.
			weapon.InitializeSprites (Random.Range (6, 10));
			weapon2.InitializeSprites (Random.Range (6, 10));

			// Impulse strength is an integer from 300 to 599 along (1, 1, 0), sending the box up
			// and right at 45 degrees.
			weapon.GetComponent<Rigidbody> ().AddForce (Random.Range (300, 600) * new Vector3 (1f, 1f, 0f), ForceMode.Impulse);
			weapon2.GetComponent<Rigidbody> ().AddForce (Random.Range (300, 600) * new Vector3 (1f, 1f, 0f), ForceMode.Impulse);
		} else {
			weapon.InitWeapon (1);
			weapon2.InitWeapon (1);

			// Yields ids 1 to 5.
			weapon.InitializeSprites (Random.Range (1, 6));
			weapon2.InitializeSprites (Random.Range (1, 6));

			weapon.GetComponent<Rigidbody> ().AddForce (Random.Range (300, 600) * new Vector3 (-1f, 1f, 0f), ForceMode.Impulse);
			weapon2.GetComponent<Rigidbody> ().AddForce (Random.Range (300, 600) * new Vector3 (-1f, 1f, 0f), ForceMode.Impulse);
		}

		// Spin axis is a random point inside the unit sphere scaled by 300 to 599, so spin
		// strength varies with both values.
		weapon.GetComponent<Rigidbody> ().AddTorque (Random.Range (300, 600) * Random.insideUnitSphere, ForceMode.Impulse);
		weapon2.GetComponent<Rigidbody> ().AddTorque (Random.Range (300, 600) * Random.insideUnitSphere, ForceMode.Impulse);
	}
						

	
}
