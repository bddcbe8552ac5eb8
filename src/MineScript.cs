/*
 * Mine that drifts under a force built from the stage gravity each physics step, mirrored on x by
 * the side given to Init. Touching any body part spawns an explosion, deals 20 cut damage to the
 * local boss's main body rather than the touched part, and destroys the mine.
 */
using UnityEngine;

public class MineScript : MonoBehaviour
{
	private Rigidbody rigidBody;

	public GameObject explosionPs; 
	private bool isLeft = true;

	private Vector3 moveVector = Vector3.right;
	private Vector3 gravityVector = Vector3.zero;

	public float moveForce = 100f;

	void Start()
	{
		rigidBody = GetComponent<Rigidbody>();
	}

	void FixedUpdate () 
	{
		// With stage gravity (0,-9.8), this gives x = 0.2 and y = 0, then x = 0.2 and y = 0.1.
		// With moveForce 100, a left mine gets (20,10,0) and a right mine gets (-20,10,0).
		gravityVector.x = Mathf.Abs(Singleton<StageController>.instance.stageGravity.y) / 49f;
		gravityVector.y = Singleton<StageController>.instance.stageGravity.x / 49f * (isLeft ? 1 : -1);

		gravityVector.x += Singleton<StageController>.instance.stageGravity.x / 98f;
		gravityVector.y += -Singleton<StageController>.instance.stageGravity.y / 98f;

		rigidBody.AddForce(Vector3.Scale(gravityVector, moveVector) * moveForce);
	}

	void OnTriggerEnter( Collider collider )
	{
		if (collider.tag.Equals(GameConstants.TAG_BODY_PART))
		{
			Instantiate(explosionPs, transform.position, Quaternion.identity);
			Singleton<BossController>.instance.GetLocalBoss ().AttackBoss(20, 0, WoundID.Cut, WeaponID.None, (BodyPart)Singleton<BossController>.instance.GetLocalBoss ().body, BossActionStateID.Ouch);
			Destroy(gameObject);
		}
	}

	public void Init(bool isLeft)
	{
		this.isLeft = isLeft;
		if(isLeft)
		{
			moveVector = Vector3.one;
		}
		else
		{
			moveVector = new Vector3(-1, 1, 1);
		}
	}
}
