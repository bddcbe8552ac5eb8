/*
 * A leech that, on Awake, leaps at the closest boss's head and is removed with an explosion after
 * 5 seconds. Once attached, it alternates two head sprites every 0.25 s and wags its tail with a
 * sine wave. Boss hits spawn a splat effect.
 */
using System;
using UnityEngine;

public class BrainLeechWeaponScript : ProjectileWeaponScript
{
    private bool isFrame1;

    private bool animated;

    public tk2dSprite sprite;

    public GameObject tail;

    public GameObject bugSplatPS;

    protected override void Awake()
    {
        base.Awake();
        BossScript closestBoss = Singleton<BossController>.instance.GetClosestBoss(base.transform.position);
        Vector3 vector = closestBoss.GetBodyPart(BodyPartType.Head).transform.position - base.gameObject.transform.position;
        // The leech is mirrored on x when the head lies to its right.
        if (vector.x > 0f)
        {
            base.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        // The impulse is 20 toward the head plus 10 upward, so the leech arcs instead of flying
        // straight.
        base.GetComponent<Rigidbody>().AddForce(vector.normalized * 20f + Vector3.up * 10f, ForceMode.Impulse);
        base.Invoke("RemoveLeech", 5f);
    }

    private void RemoveLeech()
    {
        this.DoExplosion();
        if (this.hasAttached)
        {
            // Frame switching is started only after attaching, so it needs cancelling only then.
            base.CancelInvoke("SetFrame");
        }
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private void Update()
    {
        if (this.hasAttached)
        {
            if (!this.animated)
            {
                this.animated = true;
                // The animated flag makes this start once, not on every Update.
                base.InvokeRepeating("SetFrame", 0f, 0.25f);
            }
            this.tail.transform.Rotate(Vector3.forward * Mathf.Sin(Time.time * 5f) * 50f * Time.deltaTime);
        }
        base.Update();
    }

    private void SetFrame()
    {
        if (this.isFrame1)
        {
            this.sprite.SetSprite("BrainLeechHead2");
        }
        else
        {
            this.sprite.SetSprite("BrainLeechHead");
        }
        this.isFrame1 = !this.isFrame1;
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(this.bugSplatPS, position, Quaternion.identity) as GameObject;
        return base.AttackBoss(bodyPart, position);
    }
}
