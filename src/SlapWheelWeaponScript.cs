/*
 * Drives a held spinning wheel weapon. Starting an attack ramps the spin speed from zero up to a
 * fixed maximum over a time that depends on the level, and Update turns the two sprite parts at
 * that speed. Contact with a boss body part deals damage only once the wheel spins fast enough.
 * The spin speed also sets the hit cooldown, so a faster wheel hits more often, and at full speed
 * a hit has small chances to make the boss dizzy or, for one weapon and level, cut off the head.
 */
using UnityEngine;
using System.Collections;

public class SlapWheelWeaponScript : HeldWeaponScript
{
    public tk2dSprite slapper; //a sub-part of the graphic
    public tk2dSprite spinner; //a sub-part of the graphic
    private float currentSpinSpeed;
    private float maxSpinSpeed = 540;
    /// <summary>
    /// Ramp durations in seconds, indexed by weaponLevel, so only levels 0 and 1 are valid.
    /// </summary>
    private float[] spinUpTime = { 5f, 3f };

    protected override void StartAttack()
    {
        base.StartAttack();

        currentSpinSpeed = 0;
        StartCoroutine(RampUpSpinSpeed());

        // The cooldown is the time for a quarter turn: 90 / 540 gives about 0.167 seconds at full
        // speed.
        collisionBossCooldown = 1f / (maxSpinSpeed / 90f);
    }

  protected virtual void OnCollisionStay(Collision collision) {
    if(collision.gameObject.tag == GameConstants.TAG_BODY_PART) {
      // Only contacts moving fast enough relative to the body part count, and the first contact
      // point is used as the hit position.
      if(collision.relativeVelocity.sqrMagnitude >= collisionBossVelocitySqr) {
        BodyPart bodyPart = collision.collider.GetComponent<BodyPart>();
        AttackBoss(bodyPart, collision.contacts[0].point);
      }
    }
  }

    void Update()
    {
        if (currentSpinSpeed > 0)
        {
            // Halfway through the ramp, at 270 degrees per second, the cooldown is 1/3 second.
            collisionBossCooldown = 1f / (currentSpinSpeed / 90f);
            Quaternion rot = slapper.transform.localRotation;
            Vector3 euler = rot.eulerAngles;
            euler.z -= currentSpinSpeed * Time.deltaTime;
            slapper.transform.localRotation = Quaternion.Euler(euler);

            euler = spinner.transform.localRotation.eulerAngles;
            // The spinner turns the opposite way at half the slapper's rate.
            euler.z += .5f * currentSpinSpeed * Time.deltaTime;
            spinner.transform.localRotation = Quaternion.Euler(euler);
        }
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
    {
        // Below a quarter of the maximum (135 degrees per second), contact does no damage and
        // reports failure.
        if (currentSpinSpeed < maxSpinSpeed / 4)
            return false;

        bool result = base.AttackBoss(bodyPart, position);

        // Both rolls need a successful hit at full speed: dizziness comes 2 percent of the time,
        // and the head cut is a further 10 percent of those, which is 0.2 percent per qualifying
        // hit.
        if (result && currentSpinSpeed >= maxSpinSpeed && Random.value < .02f)
        {
            if (bodyPart.bossScript.bossActionMachine != null)
            {
                bodyPart.bossScript.bossActionMachine.PlayState(BossActionStateID.Dizzy);
            }

            //Chance to cut off head
            if (weaponID == WeaponID.BuzzSaw && weaponLevel == 1 && Random.value < .1 && bodyPart.bodyPartType == BodyPartType.Body)
            {
                bodyPart.bossScript.CutInHalf(BodyPartType.Head, 5f);
            }
        }

        if (result)
        {
            Rigidbody bodyPartBody = bodyPart.GetComponent<Rigidbody>();

            if (bodyPartBody != null)
            {
                // Knocks the hit part away from the wheel with an instant velocity change, scaled
                // by a random factor between 5 and 15.
                bodyPartBody.AddForce((bodyPartBody.position - transform.position) * Random.Range(5f, 15f), ForceMode.VelocityChange);
            }
        }

        return result;
    }

    IEnumerator RampUpSpinSpeed()
    {
        //slowlyRampUp rotation for a few seconds
        currentSpinSpeed = 0;
        float timer = 0;
        float time = spinUpTime[weaponLevel];

        while (timer < time)
        {
            // The ramp is linear: on a level 1 wheel (3 seconds), 1.5 seconds in gives 270.
            currentSpinSpeed = (timer / time) * maxSpinSpeed;
            timer += Time.deltaTime;
            yield return null;
        }

        // Sets the exact maximum once the loop ends, since the last value inside the loop is below
        // it.
        currentSpinSpeed = maxSpinSpeed;
    }
}
