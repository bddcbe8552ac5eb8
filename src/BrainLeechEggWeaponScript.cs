/*
 * An egg that shakes in place and, after timeTilSpawn seconds, spawns an active brain leech at its
 * own pose and then explodes.
 */
using System;
using UnityEngine;

public class BrainLeechEggWeaponScript : WeaponScript
{
    public GameObject brainLeech;

    public float timeTilSpawn = 2f;

    private float rotateAngle = 500f;

    protected override void Awake()
    {
        base.Awake();
        base.Invoke("SpawnLeech", this.timeTilSpawn);
    }

    protected override void Update()
    {
        base.transform.Rotate(Vector3.forward * this.rotateAngle * Time.deltaTime);
        // The rate flips sign each frame while shrinking by 20: 500, -480, 460 and so on down to
        // -20. A magnitude under 30 then resets it to 500.
        this.rotateAngle = ((Mathf.Abs(this.rotateAngle) >= 30f) ? this.rotateAngle : 500f);
        this.rotateAngle = (Mathf.Abs(this.rotateAngle) - 20f) * ((this.rotateAngle <= 0f) ? 1 : -1);
        base.Update();
    }

    private void SpawnLeech()
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(this.brainLeech, base.transform.position, base.transform.rotation) as GameObject;
        gameObject.SetActive(true);
        this.DoExplosion();
    }
}
