/*
 * Animates a monster that waves its arms and now and then spits something out. Start runs two
 * endless coroutines: MoveArms swings the arms in opposite directions, and SpitObjectCoroutine
 * starts a SpitObject run every 20 to 30 seconds. Each spit tilts the head back and snaps it
 * forward. It then spawns a coin about one time in five, and otherwise a weapon that is registered
 * with the WeaponController and pushed sideways.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TapTitansMonsterScript : MonoBehaviour
{
    public Transform spitPosition;

    public GameObject spitWeaponPrefab;
    public GameObject spitCoinPrefab;
    public GameObject monsterHead;
    public GameObject monsterArm1;
    public GameObject monsterArm2;

    private float launchForce = 100f;

    private Vector3 HeadBackRotation = new Vector3(0f, 0f, 21.8f);

    private void Start()
    {
        StartCoroutine(SpitObjectCoroutine());
        StartCoroutine(MoveArms());
    }

    private IEnumerator MoveArms()
    {
        // The arms swing to ±20 degrees about z, each one mirroring the other, with a two-second
        // turn and a matching wait for each half-swing.
        Vector3 rotatePosition = Vector3.zero;
        rotatePosition.z = 20f;

        while (true)
        {
            Utils.RotateTo(monsterArm1, rotatePosition, 2f);
            Utils.RotateTo(monsterArm2, -rotatePosition, 2f);
            yield return new WaitForSeconds(2f);

            Utils.RotateTo(monsterArm1, -rotatePosition, 2f);
            Utils.RotateTo(monsterArm2, rotatePosition, 2f);
            yield return new WaitForSeconds(2f);
        }
    }

    private IEnumerator SpitObjectCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(20f, 30f));
            // Started as its own coroutine, so the 1.1-second head motion does not delay the next
            // wait.
            StartCoroutine(SpitObject());
        }
    }

    private IEnumerator SpitObject()
    {
        Utils.RotateTo(monsterHead, HeadBackRotation, 1f);
        yield return new WaitForSeconds(1f);
        Utils.RotateTo(monsterHead, Vector3.zero, 0.1f);
        yield return new WaitForSeconds(.1f);

        // Random.value below 0.2 gives a coin about 20% of the time.
        if (Random.value < 0.2f)
        {
            SpitCoin();
        }
        else
        {
            SpitWeapon();
        }
    }

    private void SpitCoin()
    {
        GameObject iSpawnedCoin = (GameObject)GameObject.Instantiate(spitCoinPrefab);
        DroppedItem iDropCoin = iSpawnedCoin.GetComponent<DroppedItem>();
        // The coin starts at the spit point, with its z set to 0.
        Vector3 v = new Vector3(spitPosition.position.x, spitPosition.position.y, 0);
        iDropCoin.gameObject.SetActive(true);
        iDropCoin.Initialize(v, 1);
    }

    private void SpitWeapon()
    {
        WeaponScript iSpawnedWeapon = CreateWeapon();

        if (iSpawnedWeapon != null)
        {
            Rigidbody iWeaponBody = iSpawnedWeapon.GetComponent<Rigidbody>();

            if (iWeaponBody != null)
            {
                // A single force of 100 along +x pushes the weapon to the right.
                Vector3 release_velocity = new Vector3(1f, 0, 0);
                iWeaponBody.AddForce(launchForce * release_velocity);
            }
        }
    }

    private WeaponScript CreateWeapon()
    {
        GameObject iSpawnedWeapon = Instantiate(spitWeaponPrefab, spitPosition.transform.position, Quaternion.identity) as GameObject;
        iSpawnedWeapon.SetActive(true);

        TapTitansMonsterWeaponScript iWeapon = null;

        if (iSpawnedWeapon != null)
        {
            iWeapon = iSpawnedWeapon.GetComponent<TapTitansMonsterWeaponScript>();

            // If the prefab lacks the weapon component, only an error is logged and null is
            // returned; SpitWeapon checks for null before pushing.
            if (iWeapon != null)
            {
                iWeapon.InitWeapon(0);
                Singleton<WeaponController>.instance.RegisterWeapon(iSpawnedWeapon);
            }
            else
            {
                Debug.LogError("Unable to find WeaponScript in <" + iSpawnedWeapon + ">");
            }
        }

        return iWeapon;
    }
}
