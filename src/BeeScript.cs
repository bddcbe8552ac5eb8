/*
 * Drives one bee of a hive by adding forces to its Rigidbody each frame. It starts hidden and
 * Waiting. Spawn puts it at its start point as Flying, where it keeps apart from other flying bees
 * in hiveScript.bees and drifts toward a jittered point below the hive. Attack makes it home on
 * the local boss's head. Touching a boss body part hides it, drops three coins and parks it at its
 * start point until the next Spawn.
 */
using UnityEngine;

public class BeeScript : MonoBehaviour
{
	public enum BeeState {
		Flying = 1,
		Attacking = 2,
		Waiting = 3,
	}
	
	public Transform hive;
	
	public BeeHiveScript hiveScript;
	
	public Transform wingFront;
	public Transform wingBack;
	private Vector3 wingOrigin;
	private bool wingsUp = true;
	
	public BeeState state = BeeState.Waiting;
	
	private bool movingRight;
	
	private Rigidbody theBody;
	private float randomRange = 3f;
	
	private float beeAcc = 15f;
	private float alignFactor = 0.2f;
	
	private float separateFactor = 0.7f;
	private float maxSeparateDist = 1f;
	
	private float maxSpeed = 0.99f;
	
	private Transform bossHead;
	
	private Vector3 originPos;
	
	void Start() {
		movingRight = true;	

		theBody = GetComponent<Rigidbody>();	
		
		originPos = transform.position;
		
		StartWings();
		
		// The bee is hidden only after the spawn point is recorded and the wing invoke has
		// started, so it stays unseen until Spawn.
		gameObject.SetActive(false);
	}
	
	void Update()
	{
		if (state == BeeState.Flying) {
			Moving();
		} else if (state == BeeState.Attacking) {
			Attacking();
		}
	}
	
	void Destroy()
	{
		StopWings();
	}
	
	public void OnTriggerEnter(Collider iCollider) {
		if (iCollider.CompareTag(GameConstants.TAG_BODY_PART)) {
			gameObject.SetActive(false);
			state = BeeState.Waiting;
			
			Singleton<StageController>.instance.DropCoins(3, gameObject.transform.position);
			
			gameObject.transform.position = originPos;
		}
	}
	
	void Moving() {
		Vector3 totalAcc = new Vector3(0f, 0f, 0f);
		Vector3 pos = transform.position;
		
		//Separate
		Vector3 separateAcc = new Vector3(0f, 0f, 0f);
								
		foreach (var bee in hiveScript.bees)
		{
			if (bee.state != BeeState.Flying || bee == this || bee == null)
				continue;
				
			Vector3 otherPos = bee.transform.position;
	  
	        float dist = (otherPos - pos).magnitude;
			if (dist < maxSeparateDist) {
				// Each neighbour within 1 unit adds a unit push away from it, divided by the
				// distance, so nearer bees weigh more: one 0.5 units to the left adds (2, 0, 0).
				separateAcc = separateAcc + (pos - otherPos).normalized / dist;					
			}
		}
				
		if (hiveScript.bees.Count > 1) {
			// Only the direction survives, scaled to 0.7. With no close neighbour the sum stays
			// zero and adds nothing.
			separateAcc.Normalize();
			separateAcc *= separateFactor;
			totalAcc += separateAcc;
		}
		
		//Align
		Vector3 alignAcc = new Vector3(0f,0f,0f);
		
		Vector3 hivePos = hive.position;
		hivePos.y -= 0.5f;
		// The target sits 0.5 below the hive and moves by up to 3 units in x and y every frame,
		// which makes the path wander.
		hivePos += new Vector3(Random.Range(-randomRange, randomRange), Random.Range(-randomRange, randomRange), 0f);
		alignAcc = hivePos - pos;		
		alignAcc.Normalize();
		alignAcc *= beeAcc;
		// The pull has magnitude 15 * 0.2 = 3, over four times the separation push.
		alignAcc *= alignFactor;
		totalAcc += alignAcc;
		
		theBody.AddForce(totalAcc);
		
		//Turn Around
		if (theBody.velocity.x > 0.1 && !movingRight) {
			movingRight = true;
			Vector3 s = transform.localScale;
			s.x = s.x * -1;
			transform.localScale = s;
		} else if (theBody.velocity.x < -0.1 && movingRight) {
			movingRight = false;
			Vector3 s = transform.localScale;
			s.x = s.x * -1;
			transform.localScale = s;
		}
		
		//Cap Velocity
		if (theBody.velocity.magnitude > maxSpeed) {
			theBody.velocity = theBody.velocity.normalized;
			theBody.velocity *= maxSpeed;
		}
	}
	
	void Attacking() {
		Vector3 totalAcc = new Vector3(0f, 0f, 0f);
		Vector3 pos = transform.position;
		
		//Align
		Vector3 alignAcc = new Vector3(0f,0f,0f);
		if (bossHead == null) {
			// The head is looked up on the first attacking frame and cached after that.
			bossHead = Singleton<BossController>.instance.GetLocalBoss().head.transform;
		}
		
		Vector3 bossPos = bossHead.transform.position;
		alignAcc = bossPos - pos;		
		alignAcc.Normalize();
		alignAcc *= beeAcc;
		alignAcc *= alignFactor;
		totalAcc += alignAcc;
		
		theBody.AddForce(totalAcc);
		
		//Turn Around
		if (theBody.velocity.x > 0.1 && !movingRight) {
			movingRight = true;
			Vector3 s = transform.localScale;
			s.x = s.x * -1;
			transform.localScale = s;
		} else if (theBody.velocity.x < -0.1 && movingRight) {
			movingRight = false;
			Vector3 s = transform.localScale;
			s.x = s.x * -1;
			transform.localScale = s;
		}
		
		//Cap Velocity
		if (theBody.velocity.magnitude > maxSpeed) {
			theBody.velocity = theBody.velocity.normalized;
			theBody.velocity *= maxSpeed;
		}
	}
	
	public void Spawn() {
		gameObject.transform.position = originPos;
		gameObject.SetActive(true);
		state = BeeState.Flying;
		theBody.velocity = Vector3.zero;
	}
	
	public void Attack() {
		state = BeeState.Attacking;
	}
	
	public void StartWings() {
		if (wingFront != null && wingBack != null) {
			wingOrigin = wingFront.localPosition;
			InvokeRepeating("FlapWings", 0f, 0.1f);
		}
	}
	
	public void StopWings() {
		CancelInvoke("FlapWings");
	}
	
	private void FlapWings() {
		Vector3 flipScale = wingFront.transform.localScale;
		flipScale.y *= -1;
		wingFront.transform.localScale = flipScale;
		
		// Successive calls alternate the front wing between its start height and y 0 and flip its
		// y scale each time. Each call also copies that height to the back wing.
		Vector3 pos = wingOrigin;
		
		if (wingsUp) {
			pos.y = 0f;
		}
		
		wingFront.transform.localPosition = pos;
		
		Vector3 backPos = wingBack.transform.localPosition;
		backPos.y = pos.y;
		
		wingBack.transform.localPosition = backPos;
		
		wingsUp = !wingsUp;
	}
}
