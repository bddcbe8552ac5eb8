/*
 * Boss shield part whose base Start is deferred. Start only caches the collision proxy.
 * DelayedStart later assigns the boss and runs the base Start.
 */
using UnityEngine;

public class BodyPartShield : BodyPartSpecial
{
    private SheildSphereCollisionProxy shieldScript;
    
    protected override void Start()
    {
        //bossScript set in awake
        
        shieldScript = GetComponent<SheildSphereCollisionProxy>();
    }

    //call this to fire first start
    public void DelayedStart ()
    {
        bossScript = attachedBoss;
        base.Start();
    }

    public void DamageShield(float damageAmount, Vector3 attackPosition)
    {
        if(shieldScript != null)
        {
            shieldScript.DamageShield(damageAmount, attackPosition);
        }
    }
}
