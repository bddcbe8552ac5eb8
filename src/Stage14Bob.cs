/*
 * Steers a swimming body that turns to face the local boss's head, or the world origin when there
 * is no boss. It paddles by alternating SwingDown and SwingUp through Invoke. Update handles the
 * facing and pulls the body back whenever it drifts more than 15 units from the origin.
 */
using UnityEngine;

public class Stage14Bob : MonoBehaviour 
{
	public GameObject rightJoint, leftJoint;
	public Transform upPos;
	private Rigidbody rig;

	public float swingDownTime = 0.5f;
	public float swimForce = 10f;
	public float swimTurn = 10f;
	private Quaternion zeroRot;
	private Quaternion rot;
	private Vector3 currentPos;

	private BossScript boss;

	// Use this for initialization
	void Start () 
	{
		rig = GetComponent<Rigidbody>();
		Invoke("SwingDown", 1);
	}
	
	void Destroy()
	{
	}

	// Update is called once per frame
	void Update () 
	{
		currentPos = transform.position;

		if(boss == null)
			boss = Singleton<BossController>.instance.GetLocalBoss();

		if(boss == null)
			zeroRot = Quaternion.LookRotation(-currentPos, Vector3.back);
		else
			zeroRot = Quaternion.LookRotation(boss.head.transform.position-currentPos, Vector3.back);

		zeroRot.x = 0;
		zeroRot.y = 0;

		rot = transform.rotation;
		// Mathf.Lerp clamps t to [0,1], so with any swimTurn of 1 or more, the default 10
		// included, the rotation is set straight to zeroRot.
		Quaternion newRot = new Quaternion(Mathf.Lerp(rot.x, zeroRot.x, swimTurn), Mathf.Lerp(rot.y, zeroRot.y, swimTurn), Mathf.Lerp(rot.z, zeroRot.z, swimTurn), Mathf.Lerp(rot.w, zeroRot.w, swimTurn));

		transform.rotation = newRot;

		if(currentPos.magnitude > 15f)
		{
			if(rig != null)
			{
				rig.velocity = Vector3.zero;
				rig.angularVelocity = Vector3.zero;
			}

			// This moves the body 10% of the way toward the origin and keeps its z, so (20, 0, 5)
			// becomes (18, 0, 5).
			Vector3 realPos = currentPos - currentPos*.1f;
			realPos.z = currentPos.z;
			transform.position = realPos;
		}
	}

	void SwingDown()
	{
		Utils.RotateTo(rightJoint, Vector3.forward * -45, swingDownTime, 0, EZAnimation.EASING_TYPE.QuadraticIn);
		Utils.RotateTo(leftJoint, Vector3.forward * 45, swingDownTime, 0, EZAnimation.EASING_TYPE.QuadraticIn);

		// The impulse grows with the distance to upPos and stays in the XY plane.
		Vector3 force = upPos.position - transform.position;
		force.z = 0;

		if(rig != null)
			rig.AddForce(force * swimForce, ForceMode.Impulse);

		// With the default swingDownTime of 0.5, a full stroke takes 0.6 s down and 1.1 s up.
		Invoke("SwingUp", swingDownTime + 0.1f);
	}

	void SwingUp()
	{
		Utils.RotateTo(rightJoint, Vector3.forward * 45, swingDownTime * 2, 0, EZAnimation.EASING_TYPE.QuadraticIn);
		Utils.RotateTo(leftJoint, Vector3.forward * -45, swingDownTime * 2, 0, EZAnimation.EASING_TYPE.QuadraticIn);

		Invoke("SwingDown", swingDownTime * 2 + 0.1f);
	}
}
