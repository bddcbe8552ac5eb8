/*
 * On destruction, spawns every broken-piece prefab as a level-0 weapon with the can's
 * customization, kicks each with a 10 to 20 impulse in a random XY direction, then runs the base
 * destruction.
 */
using UnityEngine;

public class CanSoupWeaponScript : WeaponScript
{
	public GameObject[] brokenPiecesPrefabs;

	public override void DestroyWeapon()
	{
		foreach (GameObject brokenPiece in brokenPiecesPrefabs)
		{
			GameObject piece = Instantiate(brokenPiece, transform.position, Quaternion.identity) as GameObject;
			WeaponScript pieceWeapScript = piece.GetComponent<WeaponScript>();
			pieceWeapScript.InitWeapon(0);
			pieceWeapScript.ApplyCustomization(currentCustomization);

			Rigidbody rBody = piece.GetComponent<Rigidbody>();
			rBody.AddForce(Random.insideUnitCircle.normalized * Random.Range(10f, 20f), ForceMode.Impulse);
		}

		base.DestroyWeapon();
	}
}
