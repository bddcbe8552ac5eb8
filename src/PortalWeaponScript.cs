using UnityEngine;
using System.Collections;

public class PortalWeaponScript : GunWeaponScript
{
    /// <summary>
    /// Slot per portal side; a third portal placed destroys whichever portal already holds the slot
    /// it rotates into.
    /// </summary>
    public static PortalWeaponScript[] portals = new PortalWeaponScript[2];
    public static int portalCounter;
    private bool isPortaling;		               // a flag to prevent recursive event calling
    public int portalNum; 
    private BossScript boss;
    private Vector2 portalCenter;
    public Transform spawnPoint;
    public GameObject portalPSH;
    public GameObject portalPSV;
    private Vector3 hitVel;
    public AudioClip portaling;
	public GameObject psHor;
	public GameObject psVer;
	private bool attacedToWall = false;		// set whether the portal is attached
    private bool onWall;

    private Rigidbody rig;

    /// <summary>
    /// Hides the base Start; the portal grows from 1% scale and picks its side from the shared
    /// counter.
    /// </summary>
    protected new void Start()
    {
		psHor.SetActive(false);
		psVer.SetActive(false);
		transform.localScale = Vector3.one * 0.01f;
        StartCoroutine("SizeToOne");

        // Chooses the side opposite the counter's current value, so consecutive portals alternate
        // between 1 and 0.
        if (!attacedToWall)
        {
            if (portalCounter == 0)
                portalNum = 1;
            else
                portalNum = 0;
        }
        
        rig = GetComponent<Rigidbody>();
    }
    // the "birth" animation of the portal
	IEnumerator SizeToOne()
	{
		// Step grows by 0.001 each tick, so the scale accelerates: 0.01 goes to 0.021, then 0.033,
		// reaching 1 after about 40 ticks.
		float stepSize = 0.01f;
		while(transform.localScale.x < 1)
		{
			yield return new WaitForSeconds(0.01f);
			
			Vector3 scale = transform.localScale;
			stepSize += 0.001f;
			Vector3 addTo = Vector3.one * stepSize;
			
			scale += addTo;
			
			// Clamp so the last step never overshoots full size.
			if (scale.x > 1f)
				scale = Vector3.one;
			
			transform.localScale = scale;
		}
	}
    // get the other portal from another side (e.g. not this portal)
    public PortalWeaponScript GetOtherPortal()
    {
        // A portal numbered 0 returns slot 1; any other case falls back to slot 0, which can be
        // the portal itself.
        if (portalNum == 0 && portals[1] != null)
            return portals[1];
        else if (portals[0] != null)
            return portals[0];
        else 
            return null;
    }
    // set the portal's normal vector so it is aligned with the wall
	public void LineUpWithWall(Vector3 size , Vector3 pos)
	{
		attacedToWall = true;
		Vector3 angle = transform.rotation.eulerAngles;
        // if the portal is attached to vertical wall
        if (size.x < size.y) 
        {
            onWall = true;
            if (pos.x > 0)
                angle.z = -90;
            else
                angle.z = 90;
        }
            // otherwise, attached to horizontal wall
            
        else 
        {
            onWall = false;
            if (pos.y > 0)
                angle.z = 0;
            else
                angle.z = 180;
        }

        Utils.RotateTo (gameObject, angle, 0);
        
        // Start may not have run yet when the portal hits a wall, so the body is fetched here too.
        if(rig == null)
        {
            rig = GetComponent<Rigidbody>();
        }

        if(rig != null)
        {
            // Kinematic so the portal stays fixed on the wall instead of being moved by physics.
            rig.isKinematic = true;
        }
        portalCenter = spawnPoint.position; 
        // Counter toggles between 0 and 1, giving the slot this portal takes; whatever was there
        // before is destroyed.
        portalCounter ++;

        if (portalCounter > 1)
            portalCounter = 0;

        if (portals[portalCounter] != null)
            portals[portalCounter].DestroyWeapon();

        portals[portalCounter] = this;
        portalNum = portalCounter;

        if(onWall)
        {
            psVer.SetActive(true);
        }
        else
        {
            psHor.SetActive(true);
        }
    }
	// call the coroutine to destroy the portal
	public void BeforeDestroy()
	{
		// set the flag to true to prevent event call
		isPortaling = true;
		// in the coroutine, play some animation before destroying the weapon
		StartCoroutine(DestroyEnum());
	}
    // "disappear" animation
	IEnumerator SizeToZero()
	{
        AudioController.instance.PlaySound(portaling, this.transform.position);
		// Shrinks 0.1 per tick until at most 0.1, roughly ten ticks from full size.
		while(transform.localScale.x > 0.1)
		{
			yield return new WaitForSeconds(0.01f);
			
			Vector3 scale = transform.localScale;
			Vector3 addTo = Vector3.one * 0.1f;
			
			scale -= addTo;
			
			transform.localScale = scale;
		}
	}
	IEnumerator DestroyEnum()
	{
		// Stop growth first, otherwise both coroutines would fight over the scale.
		StopCoroutine("SizeToOne");
		yield return StartCoroutine(SizeToZero());
		// destroy portal after "disappearing animation"
		DestroyWeapon();
	}
    // if the portal and the portal pair are both attached to wall, 
    // the boss is about to go trough the portal!
    protected void OnTriggerEnter(Collider iCollider)
    {
        // isPortaling blocks re-entry while the boss is still inside the destination portal's
        // trigger.
        if (iCollider.gameObject.tag == GameConstants.TAG_BODY_PART && !isPortaling)
        {
            boss = BossController.instance.GetLocalBoss();
            if (boss.bossDead)
                return;

            if (!boss.isBeingDragged)
            {
                // Damage is dealt on any body contact, even when the pair is incomplete and no
                // teleport follows.
                SendBossDamage(boss.head, coinsPerHit[weaponLevel], damage[weaponLevel], BossActionStateID.Ouch);
               
                if (attacedToWall && portals[0] != null && portals[1] != null)
                {
                    isPortaling = true;
                    hitVel = boss.body.rigidbody.velocity;
                    AudioController.instance.PlaySound(portaling, this.transform.position);

                    GoInToPortal();
                }
            }
        }
    }

    public void GoInToPortal()
    {
        PlayPortalPS();
        StartCoroutine(GoInToEnum());
    }
    // short delay for the particle system
    private IEnumerator GoInToEnum()
    {
        yield return new WaitForSeconds(.01f);
        
        // make the boss disappear and teleport him to the other portal's center 
        // by setting the boss body's position
        if (boss != null)
        {
            Vector3 tempPos = Vector3.zero;
            if (portalNum == 0 && portals[1] != null)
            {
                tempPos = portals[1].portalCenter;
                // Arming the destination flag before moving the boss keeps its trigger from
                // sending him straight back.
                portals[1].isPortaling = true; // set the second portal isPortaling to TRUE to prevent call ComeOutOfPortal here
                portals[1].PlayPortalPS();
            }
            else if (portals[0] != null)
            {
                tempPos = portals[0].portalCenter;
                portals[0].isPortaling = true;
                portals[0].PlayPortalPS();
            }
            
            // Keep the boss's own depth; only the x and y of the portal centre are used.
            tempPos.z = boss.transform.position.z;
            boss.MoveBossTo(tempPos);
        }
        
        yield return new WaitForSeconds(.01f);
       
        isPortaling = false;
        ComeOutOfPortal();
    }
    // "glow" animation for the portal
    public void PlayPortalPS()
    {
        GameObject obj = null;
        float z = transform.rotation.eulerAngles.z; 
        // Effects spawn only for portals within 5 degrees of 0 or 180; other angles spawn nothing.
        if (Mathf.Abs(z) < 5 || Mathf.Abs(z - 180) < 5)
        {
            if (!onWall)
                obj = portalPSH;
            else
                obj = portalPSV;
        }

        if (obj != null)
            Instantiate(obj, transform.position, Quaternion.identity);          
    }
    // short delay for the particle system
    private IEnumerator ComeOutOfEnum()
    {
        // Destination stays blocked 0.5 s, the fade time of the effect, before it can teleport
        // again.
        yield return new WaitForSeconds(0.5f);
        
        // play ps should stop in 0.5s fade time and let the "pair" portal trigger this event again
        if (portalNum == 0 && portals[1] != null)
            portals[1].isPortaling = false;
        else if (portals[0] != null)
            portals[0].isPortaling = false;
    }

    public void ComeOutOfPortal()
    {
        // redirect the boss's velocity to leave through the other portal
        if(boss != null)
        {
            // Uses the velocity captured on entry, not the boss's current one, which the move may
            // have changed.
            Vector3 tVel = hitVel;
            // the value of rotation of the two portals
            float num1 = 0, num2 = 0;
            if (portalNum == 0 && portals[1] != null)
            {
                num1 = portals[0].transform.rotation.eulerAngles.z;
                num2 = portals[1].transform.rotation.eulerAngles.z;
            }
            else if (portals[0] != null)
            {
                num1 = portals[1].transform.rotation.eulerAngles.z;
                num2 = portals[0].transform.rotation.eulerAngles.z;
            }
            
            // adjust the velocity of the boss depends on the "roation" relation of the two portals
            if (Mathf.Abs(num1) < 5)
            {
                if (Mathf.Abs(num2) < 5)
                    tVel.y = -tVel.y;
                else if (Mathf.Abs(num2 - 90) < 5)
                {
                    tVel.x = tVel.y;
                    tVel.y = 0;
                }
                else if (Mathf.Abs(num2 - 180) < 5)
                {
                    
                }
                else if (Mathf.Abs(num2 - 270) < 5)
                {
                    tVel.x = -tVel.y;
                    tVel.y = 0;
                }
            }
            else if (Mathf.Abs(num1 - 90) < 5)
            {
                if (Mathf.Abs(num2) < 5)
                {
                    tVel.y = tVel.x;
                    tVel.x = 0;
                }
                else if (Mathf.Abs(num2 - 90) < 5)
                {
                    tVel.x = -tVel.x;
                }
                else if (Mathf.Abs(num2 - 180) < 5)
                {
                    tVel.y = -tVel.x;
                    tVel.x = 0;
                }
                else if (Mathf.Abs(num2 - 270) < 5)
                {
                    
                }
            }
            else if (Mathf.Abs(num1 - 180) < 5)
            {
                if (Mathf.Abs(num2) < 5)
                {
                    
                }
                else if (Mathf.Abs(num2 - 90) < 5)
                {
                    tVel.x = -tVel.y;
                    tVel.y = 0;
                }
                else if (Mathf.Abs(num2 - 180) < 5)
                {
                    tVel.y = -tVel.y;
                }
                else if (Mathf.Abs(num2 - 270) < 5)
                {
                    tVel.x = tVel.y;
                    tVel.y = 0;
                }
            }
            else if (Mathf.Abs(num1 - 270) < 5)
            {
                if (Mathf.Abs(num2) < 5)
                {
                    tVel.y = -tVel.x;
                    tVel.x = 0;
                }
                else if (Mathf.Abs(num2 - 90) < 5)
                {
                    
                }
                else if (Mathf.Abs(num2 - 180) < 5)
                {
                    tVel.y = tVel.x;
                    tVel.x = 0;
                }
                else if (Mathf.Abs(num2 - 270) < 5)
                {
                    tVel.x = -tVel.x;
                }
            }

            boss.SetBossVelocityTo(tVel);
        }
       
        StartCoroutine(ComeOutOfEnum());
    }
}
