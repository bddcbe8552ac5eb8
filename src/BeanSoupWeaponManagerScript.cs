/*
 * Handles a bean soup weapon held under the finger. Every touch event tries to create and launch a
 * new weapon. While the touch moves, the manager follows it, turns to face the local boss's head
 * and enables the registered BeanSoupWeaponScript, which attacks along this object's up axis.
 * After weaponDuration seconds of moving it stops being firable until a cooldown invoke restores
 * it. Hits reported through AddHitCount are counted, and once the count passes
 * hitsBeforeBecomingSnowman the boss farts, is pushed, vomits if alive and throws out a new bean
 * soup.
 */
using UnityEngine;

public class BeanSoupWeaponManagerScript : WeaponManager {
    public GameObject beanSoupFartPS;
    public GameObject beanWeapon;
    public GameObject beanPS;

    public int hitsBeforeBecomingSnowman = 10;
    public float resetBossTimeFromSnowman = 60.0f;

    public float beanLaunchForce = 10f;
    public float fartForceVert = 100f, fartForceHori = 100f;

    public float rotationThreshold = 1.0f;
    public float attackInterval = 1.0f;

    public float weaponDuration = 4f;

    private int hitCount = 0;
    private bool isFirable = true;
    private BossScript currentBoss;
    private BeanSoupWeaponScript bsws;
    public GameObject weaponImage;
    private float durationTimer;

    private void Start() {
    }

    public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position) {
        WeaponScript newBeanSoup = CreateWeapon(position, transform.rotation);

        if (newBeanSoup != null) {
            Rigidbody rb = newBeanSoup.GetComponent<Rigidbody>();
            if (rb != null) {
                Vector3 touchVelocity = Singleton<TouchController>.instance.GetTouchVelocity(touchIndex);
                Vector3 launchVelocity = touchVelocity * launchForceMultiplier;
                // Launches below the minimum speed are raised to it. Example: touch speed 2,
                // multiplier 1 and minimum 5 give the same direction at speed 5; a zero velocity
                // stays zero because its normalized vector is zero.
                launchVelocity = launchVelocity.magnitude < minimumLaunchForce ? launchVelocity.normalized * minimumLaunchForce : launchVelocity;
                rb.AddForce(launchVelocity, ForceMode.VelocityChange);

                // Torque is added only if either bound is nonzero.
                if(torqueOnLaunchMax != 0f || torqueOnLaunchMin != 0f) {
                    rb.AddTorque(0, 0, Random.Range(torqueOnLaunchMin, torqueOnLaunchMax), ForceMode.VelocityChange);
                }
            }
        }

        if(touchType == TouchType.Moved) {
            beanPS.SetActive(true);
            transform.position = position;

            // Accumulates only during Moved events and is reset only by CooldownWeapon.
            durationTimer += Time.deltaTime;
            if(durationTimer > weaponDuration) {
                isFirable = false;
                ParticleSystem ps = beanPS.GetComponent<ParticleSystem>();
                ps.Stop();
            }
            if (currentBoss == null) {
                currentBoss = BossController.instance.GetLocalBoss();
            }

            Vector3 directionToHead = currentBoss.head.transform.position - transform.position;
            // Checks the sqrMagnitude for optimizations
            if (directionToHead.sqrMagnitude > rotationThreshold) {
                // Subtracting 90 degrees makes the local up axis, not the right axis, point at the
                // head; BeanSoupWeaponScript raycasts along that axis.
                float angle = Mathf.Atan2(directionToHead.y, directionToHead.x) * Mathf.Rad2Deg - 90.0f;
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), 10 * Time.deltaTime);
            }

            if (bsws != null) {
                bsws.gameObject.SetActive(true);
                bsws.SetAttacking(true);
                weaponImage.SetActive(true);
            }
        } else {
            // Began and Ended both hide the weapon and stop its attacks.
            if (bsws != null) {
                bsws.gameObject.SetActive(false);
                bsws.SetAttacking(false);
                weaponImage.SetActive(false);
            }

            beanPS.SetActive(false);
        }

        // Invoke is scheduled once while not firable; further touch events wait for that
        // cooldown.
        if (!isFirable && !IsInvoking("CooldownWeapon")) {
            Invoke("CooldownWeapon", coolDownAutoFire[weaponLevel]);
        }
    }

    private void CooldownWeapon() {
        isFirable = true;
        ParticleSystem ps = beanPS.GetComponent<ParticleSystem>();
        ps.Play();
        durationTimer = 0f;
    }

    public void SetWeapon(BeanSoupWeaponScript beanSoupWeapon) {
        this.bsws = beanSoupWeapon;
    }

    public void AddHitCount() {
        // With more than one player, hits during the cooldown are not counted.
        if (MultiplayerController.instance.playerCount > 1 && isFirable == false) {
            return;
        }

        ++hitCount;
        // The check is strictly greater, so with the default of 10 the 11th counted hit triggers
        // and the count restarts at 0.
        if(hitCount > hitsBeforeBecomingSnowman) {
            hitCount = 0;
            BossScript currentBoss = BossController.instance.GetLocalBoss();
            BossSound soundType = Random.value < 0.5f ? BossSound.FireBreathFailureSFX : BossSound.FireBreathSuccessSFX;
            BossExpression expression = Random.value < 0.5f ? BossExpression.FireBreathFailure : BossExpression.FireBreathSuccess;
            currentBoss.PlayExpression(expression, 1.5f, soundType, false);


            // Fart at boss
            GameObject bossFartPS = Instantiate(beanSoupFartPS) as GameObject;
            bossFartPS.transform.parent = currentBoss.body.transform;
            bossFartPS.transform.localPosition = Vector3.forward;
            bossFartPS.SetActive(true);
            // An impulse straight up plus a random sideways push of up to fartForceHori in either
            // direction.
            currentBoss.body.rigidbody.AddForce(Vector3.up * fartForceVert + Vector3.right * fartForceHori * Random.Range(-1.0f, 1.0f), ForceMode.Impulse);

            // Boss vomits
            if(currentBoss.bossDead == false) {
                currentBoss.PlayExpression(BossExpression.Puke, 3f, BossSound.Puke, true);
                // The vomit effect is placed 0.8 units along the head's local down and 0.1 along
                // negative z, then parented to the head.
                GameObject gitBossVomitPS = Instantiate(Resources.Load("Boss/BossPukePS") as GameObject, currentBoss.head.transform.position + 0.1f * Vector3.back + currentBoss.head.transform.rotation * (0.8f *Vector3.down), currentBoss.head.transform.rotation) as GameObject;
                gitBossVomitPS.transform.parent = currentBoss.head.transform;
            }

            // Launch bean soup
            GameObject newBeanSoup = Instantiate(beanWeapon) as GameObject;
            newBeanSoup.transform.position = currentBoss.body.transform.position;
            // A random 2D velocity of at most beanLaunchForce in magnitude.
            newBeanSoup.GetComponent<Rigidbody>().velocity = Random.insideUnitCircle * beanLaunchForce;
            newBeanSoup.SetActive(true);
        }
    }
}
