/*
 * Applies water physics to rigidbodies that enter this trigger: their drag is multiplied, and
 * every few seconds each listed body gets a horizontal push that alternates direction, plus random
 * jitter and spin. Boss body parts are kept out of that list and instead get fixed drag values
 * when the boss spawns. Start lowers gravity and marks the boss as in water, and OnDestroy undoes
 * both. The GameController events subscribed in Awake are released in OnDestroy. Boss hits spawn a
 * large or small particle effect, depending on how long it has been since the previous hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class AquariumWaterPhysicsScript : MonoBehaviour
{
	/// <summary>
	/// Bodies under the wave effect. OnTriggerEnter adds them, and ApplyRandomDirectionalForce
	/// drops entries whose body has been destroyed.
	/// </summary>
	public List<Rigidbody> rigidBodies { get; private set; }

	public GameObject bossHitSmallPs;
	public GameObject bossHitLargePs;

	/// <summary>
	/// Time.time of the previous boss hit. It starts at 0, so the first hit after one second of
	/// play gets the large effect.
	/// </summary>
	private float lastTime;

	protected float waveUpdateFrequency = 5f;
	protected float waveForce = 2f;
	protected float waveForceVariance = 1f;
	protected float waveTorque = 10f;
	protected float waterDrag = 3f;
	/// <summary>
	/// Sign of the horizontal push. It flips after every wave, so successive waves alternate
	/// between +x and -x.
	/// </summary>
	protected float waveDirection = 1f;

	protected void Awake()
	{
		// The list must exist before any trigger callback adds to it.
		rigidBodies = new List<Rigidbody>();
		Singleton<GameController>.instance.BossSpawnedDelegate += HandleBossSpawned;
		Singleton<GameController>.instance.BossAttackedDelegate += HandleBossAttacked;
	}

	protected void Start()
	{
		Utils.SetGravity(1.2f);
		BossScript.IsInWater(true);
		// The first wave fires after waveUpdateFrequency seconds and then repeats at that
		// interval. The method is looked up by its name string, so renaming it silently stops the
		// waves.
		InvokeRepeating("ApplyRandomDirectionalForce", waveUpdateFrequency, waveUpdateFrequency);
	}

	protected void OnTriggerEnter( Collider iCollider )
	{
		Rigidbody rb = iCollider.GetComponent< Rigidbody >();
		if( rb != null && iCollider.gameObject.tag != "BodyPart" && !rigidBodies.Contains( rb ) ) //don't set drag on boss, because its drag is set in HandleBossSpawned
		{
			rigidBodies.Add( rb );
			// Drag is multiplied rather than set, so every body entering the water keeps its
			// relative drag; with waterDrag 3, a drag of 0.5 becomes 1.5. A body already listed is
			// not listed or multiplied again.
			rb.drag *= waterDrag;
			rb.angularDrag *= waterDrag;
		}
	}

	protected void ApplyRandomDirectionalForce()
	{
		// With waveForce 2, one wave pushes by +2 on x and the next by -2. Each body also gets up
		// to ±1 of random change on x and y.
		Vector3 waveDirectionForce = new Vector3( waveDirection * waveForce, 0f, 0f );
		waveDirection *= -1f;
		// Iterating backwards lets RemoveAt delete an entry without skipping the one after it.
		for( int i = rigidBodies.Count - 1; i >= 0; --i )
		{
			// Unity's null comparison is also true for destroyed bodies, so those are removed
			// here.
			if( rigidBodies[ i ] != null )
			{
				Vector3 randomForce = waveDirectionForce + new Vector3( Random.Range( -waveForceVariance, waveForceVariance ),
				                                                        Random.Range( -waveForceVariance, waveForceVariance ),
				                                                        0f );
				// VelocityChange ignores mass, so heavy and light bodies get the same speed
				// change.
				rigidBodies[ i ].AddForce( randomForce, ForceMode.VelocityChange );
				rigidBodies[ i ].AddTorque( new Vector3( 0f, 0f, Random.Range( -waveTorque, waveTorque ) ), ForceMode.VelocityChange );
			}
			else
			{
				rigidBodies.RemoveAt( i );
			}
		}
	}

	protected void OnDestroy()
	{
		// Restores the global gravity and boss water state set in Start, so they don't carry over
		// after this object is gone.
		Utils.ResetGavity();
		BossScript.IsInWater(false);
		Singleton<GameController>.instance.BossSpawnedDelegate -= HandleBossSpawned;
		Singleton<GameController>.instance.BossAttackedDelegate -= HandleBossAttacked;	
	}

	protected void HandleBossSpawned(BossScript bossScript)
	{
		if(bossScript == null)
		{
			Debug.LogError("bossScript is null in AquariumWaterPhysics");
			return;
		}

		Rigidbody rb;

		// These values are assigned, not multiplied, because OnTriggerEnter skips objects tagged
		// BodyPart.
		rb = bossScript.body.GetComponent<Rigidbody>();
		rb.angularDrag = 3f;
		rb.drag = 4f;

		rb = bossScript.head.GetComponent<Rigidbody>();
		rb.angularDrag = 2.5f;
		rb.drag = 4f;

		rb = bossScript.leftHand.GetComponent<Rigidbody>();
		rb.angularDrag = 1f;
		rb.drag = 2f;

		rb = bossScript.rightHand.GetComponent<Rigidbody>();
		rb.angularDrag = 1f;
		rb.drag = 2f;

		rb = bossScript.leftFoot.GetComponent<Rigidbody>();
		rb.angularDrag = 1f;
		rb.drag = 2f;

		rb = bossScript.rightFoot.GetComponent<Rigidbody>();
		rb.angularDrag = 1f;
		rb.drag = 2f;
	}

	protected void HandleBossAttacked(BossScript bossScript)
	{
		// Hits at 5.0 s and then 5.4 s give 0.4, so the second hit gets the small effect.
		float timeTook = Time.time - lastTime;
		lastTime = Time.time;

		Transform headTransform = bossScript.head.transform;

		// If the large prefab is unset, a slow hit falls through to the small effect.
		if( timeTook > 1f && bossHitLargePs != null )
		{
			GameObject ps = Singleton<StageController>.instance.CreateManagedPS( bossHitLargePs, headTransform.position, Quaternion.identity );
			// Parenting the effect to the head makes it follow the head as it moves.
			ps.transform.parent = headTransform;

		}
		else if( bossHitSmallPs != null )
		{
			GameObject ps = Singleton<StageController>.instance.CreateManagedPS( bossHitSmallPs, headTransform.position, Quaternion.identity );
			ps.transform.parent = headTransform;
		}
	}
}
