using UnityEngine;

public class Stage29BossScript : MonoBehaviour
{
	public GameObject head;
	public GameObject body;
	
	public GameObject rightHand;
	public GameObject leftHand;
	
	public GameObject rightFoot;
	public GameObject leftFoot;
	
	public float holdForce;
	public float gravity;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// FixedUpdate is called once per physics step
	void FixedUpdate () {
		// This runs per physics step, so the total lift and pull on the head
		// do not depend on the frame rate.
		head.GetComponent<Rigidbody>().AddForce(Vector3.up * holdForce, ForceMode.Force);
		// The Acceleration mode makes this extra gravity independent of the head's mass.
		head.GetComponent<Rigidbody>().AddForce(Vector3.down * gravity, ForceMode.Acceleration);
	}
}
