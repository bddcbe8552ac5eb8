/*
 * A thrown pen cup that releases its child pen and pencil as separate thrown weapons 0.1 s after
 * it is initialised as a weapon. Each child is unparented, switched to physics, pushed along its
 * own local up direction, has its collider enabled and is initialised at weapon level 1.
 */
using System.Collections;
using UnityEngine;

public class Stage1PenCup : Stage1ThrownWeapon
{
	public GameObject penGO;
	public GameObject pencilGO;
	
	public override void InitWeapon(int weaponLevel)
	{
		base.InitWeapon(weaponLevel);
		
		StartCoroutine(ThrowPensSoon());
  }
  
	private IEnumerator ThrowPensSoon()
	{
		yield return new WaitForSeconds(0.1f);
		
		// Unparenting comes first so the cup's later movement no longer carries the pen along.
		penGO.transform.parent = null;
		penGO.GetComponent<Rigidbody>().isKinematic = false;
		// Rotating Vector3.up by the pen's rotation sends it along whichever way its local up axis
		// points at release.
		penGO.GetComponent<Rigidbody>().AddForce(penGO.transform.rotation * (1000f * Vector3.up), ForceMode.Acceleration);
		penGO.GetComponent<CapsuleCollider>().enabled = true;
		
		Stage1ThrownWeapon penComponent = penGO.GetComponent<Stage1ThrownWeapon>();
		penComponent.InitWeapon(1);
		
		pencilGO.transform.parent = null;
		pencilGO.GetComponent<Rigidbody>().isKinematic = false;
		pencilGO.GetComponent<Rigidbody>().AddForce(pencilGO.transform.rotation * (1000f * Vector3.up), ForceMode.Acceleration);
		pencilGO.GetComponent<CapsuleCollider>().enabled = true;
		
		Stage1ThrownWeapon pencilComponent = pencilGO.GetComponent<Stage1ThrownWeapon>();
		pencilComponent.InitWeapon(1);
	}
}
