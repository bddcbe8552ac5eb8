/*
 * A floating wisp that drifts across the screen and explodes when touched. Init sends it to the
 * mirrored x over 20 seconds while Update bobs the sprite. A touch starts the Explode clip. When
 * that clip completes, the sprite hides, the particles swap, force and boss damage are applied in
 * a radius, and the object is removed two seconds later. An untouched wisp is removed two seconds
 * after it arrives, if it is still idle.
 */
using UnityEngine;

public class Wisp2Script : MonoBehaviour {
	public WispLWFScript lwf;
	public ParticleSystem psLoop;
	public  GameObject psExplode;
    

	public float cycleTime = 1;
	public float amp = 0.3f;

	private TouchableObject toucher;
	/// <summary>
	/// Phase of the bob, measured in cycles and kept within 0 to 1.
	/// </summary>
	private float sinPos;
	private bool isExploding;

    
    public float damage = 10;
    public int coinPerHit = 3;
	public float force;
    public float torque;
	public float radius;
	public float upwardMult;


	// Use this for initialization
	void Start () 
	{
		psExplode.SetActive(false);

		toucher = GetComponent<TouchableObject>();
		if (toucher)
		{
			toucher.touchEventDelegate += Touched;
		}
		lwf.animationCompleteDelegate += AnimationCompletedHandler;
		lwf.PlayAnimation("Idle", LWFAnimationClipType.Loop, 0);
	}

	void Update()
	{
		if (!isExploding)
		{
			// Floating into the air
			sinPos+=Time.deltaTime/cycleTime;
			if (sinPos>1) sinPos--;
			// With cycleTime 1 and amp 0.3, the sprite swings between y = -0.3 and 0.3 once per
			// second.
			float sinVal=Mathf.Sin(Mathf.Deg2Rad*(sinPos*360));
			Vector3 temp=lwf.transform.localPosition;
			temp.y = amp*sinVal;
			lwf.transform.localPosition = temp;
		}
	}
	
	public void Init()
	{
        Vector3 newpos = transform.position;
        newpos.x = newpos.x * -1;
        // A wisp on the right travels left, so its sprite is flipped; for example, x = 11 moves to
        // -11.
        if (transform.position.x > 0)
        {
            Vector3 temp = lwf.transform.localScale;
            temp.x = temp.x * -1;
            lwf.transform.localScale = temp;
        }


		Utils.MoveTo(gameObject, newpos, 20, 0, EZAnimation.EASING_TYPE.Linear, null, StopDel);
	}

	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition)
	{
		// Only the start of a touch counts, and isExploding ignores later touches and freezes the
		// bobbing.
		if (iTouchType == TouchType.Began)
		if (!isExploding)
		{
			isExploding = true;
			lwf.PlayAnimation("Explode", LWFAnimationClipType.PlayOnce, 0);
			// Halts the drift so the wisp explodes where it was touched.
			Utils.StopAnimation(gameObject);
		}
	}

	// handler for finishing animations
	private void AnimationCompletedHandler(string anim)
	{
		if(anim == "Explode")
		{
			//when explode, display ps
			lwf.gameObject.SetActive(false);

			if(psLoop != null)
			{
				psLoop.gameObject.SetActive(false);
			}

			if(psExplode != null)
			{
				psExplode.SetActive(true);
			}
            DoExplosion();
            Invoke("DestroyGO",2);
		}
	}
    private void DestroyGO()
    {
        Destroy(gameObject);
    }

    public void DoExplosion()
    {
        // Skips the overlap query when all three effects are zero or below.
        if (force > 0 || torque > 0 || damage > 0)
        {
            Vector3 temp = transform.position;
            temp.z = 0;

            // Centres the sphere at z = 0 rather than at the wisp's own z, which the manager sets
            // to 1.
            Collider[] hits = Physics.OverlapSphere(temp, radius, GameConstants.MASK_NO_EXPLOSION);
            for (int i = 0; i < hits.Length; i++)
            {
                Rigidbody rigidBody = hits[i].GetComponent<Rigidbody>();
                if (rigidBody != null)
                {
                    rigidBody.AddTorque(0, 0, torque);
                    rigidBody.AddExplosionForce(force, temp, radius, upwardMult);
                }

                // Each body part needs a BodyPart component; the damage and coinPerHit go to that
                // part's own boss script.
                if (damage > 0 && hits[i].tag == GameConstants.TAG_BODY_PART)
                {
                    BodyPart part = hits[i].GetComponent<BodyPart>();
                    part.bossScript.AttackBoss(damage, coinPerHit, WoundID.Burn, WeaponID.None, part, BossActionStateID.Ouch);
                }

            }
        }
    }
	void StopDel(EZAnimation anim = null)
	{
		Invoke("CheckToDestroy",2);
	}

	void CheckToDestroy()
	{
		// A wisp whose Explode clip is running is left for the explosion handler to destroy.
		if (lwf.currentAnimation== "Idle")
		{
			DestroyGO();
		}
	}
}
