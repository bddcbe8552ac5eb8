/*
 * Makes a snowman throw a carrot weapon on a timer. A throw is a chain of animation callbacks:
 * ThrowCarrot plays ThrowStart, ThrowStart's completion plays ThrowEnd and launches the carrot,
 * and ThrowEnd's completion returns the snowman to the looping Idle.
 */
using UnityEngine;

public class SnowmanScript : StageFeatureScript {
	public SnowmanLWFScript lwf;
	public GameObject carrotPrefab;

	// delay between carrot throwing
	public float minTimeBetween = 60;
	public float maxTimeBetween = 120;

	public Transform carrotSpawn;
	public float carrotForceMin = 10000f;
	public float carrotForceMax = 20000f;
	
	// Use this for initialization
	void Start () {
        Vector3 temp = carrotSpawn.position;
        // Flattens the spawn point to z = 0, so carrots launch on the same plane.
        temp.z = 0;
        carrotSpawn.position = temp;

        lwf.PlayAnimation("Idle", LWFAnimationClipType.Loop, 0);
		lwf.animationCompleteDelegate += AnimationCompletedHandler;

		// The first delay and the repeat interval are each drawn once, 60 to 120 seconds by
		// default, so the interval stays fixed afterwards.
		InvokeRepeating("ThrowCarrot", UnityEngine.Random.Range(minTimeBetween, maxTimeBetween), UnityEngine.Random.Range(minTimeBetween, maxTimeBetween));
	}

	protected override void OnFeatureUnlocked ()
	{
		base.OnFeatureUnlocked ();

		// Unlocking the feature throws one extra carrot almost at once, outside the repeating
		// schedule.
		Invoke ("ThrowCarrot", 0.02f);
	}

	// starts animation of throwing
	private void ThrowCarrot()
	{
		lwf.PlayAnimation("ThrowStart", LWFAnimationClipType.PlayOnce, 0);
	}

	// handler for finishing animations
	private void AnimationCompletedHandler(string anim)
	{
		if(anim == "Idle")
		{
			// when idle animation finish, do nothing
			return;
		}

		// starting throwing
		if(anim == "ThrowStart")
		{
			lwf.PlayAnimation("ThrowEnd", LWFAnimationClipType.PlayOnce, 0);
			GameObject carrot = (GameObject) Instantiate(carrotPrefab, carrotSpawn.position, Quaternion.identity);
            carrot.GetComponent<WeaponScript>().InitWeapon(1);
            Rigidbody carrotRigidBody = carrot.GetComponent<Rigidbody>();

			// The x and y forces are drawn separately, each from 10000 to 20000, so the carrot
			// leaves up and to the right at roughly 27 to 63 degrees, spun by a negative z torque
			// of the same range.
			carrotRigidBody.AddForce(new Vector3(Random.Range(carrotForceMin, carrotForceMax),
                                                    Random.Range(carrotForceMin, carrotForceMax),
                                                    0));
			carrotRigidBody.AddTorque(new Vector3(0, 0, -Random.Range(carrotForceMin, carrotForceMax)));
		}
		else if(anim == "ThrowEnd")
		{
			lwf.PlayAnimation("Idle", LWFAnimationClipType.Loop, 0);
		}
	}
}
