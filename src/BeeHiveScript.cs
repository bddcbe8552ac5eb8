/*
 * Runs a hive that releases bees and reacts to taps. Start hooks the tap callback of a
 * TouchableObject on the same object, then calls SpawnBee right away and every 20 seconds after;
 * each call releases at most one waiting bee. A tap that begins while the hive is still starts the
 * Shake coroutine and sends at most one flying bee to attack. isShaking stays set for the one
 * second the shake lasts, so taps during it are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BeeHiveScript : MonoBehaviour
{
    public List<BeeScript> bees = new List<BeeScript>();

    private TouchableObject toucher;

    /// <summary>
    /// True while Shake runs; Touched checks it so overlapping taps neither restart the shake nor
    /// send extra attackers.
    /// </summary>
    private bool isShaking;
    
    private void Start()
    {
        isShaking = false;
        toucher = GetComponent<TouchableObject>();

        if (toucher)
        {
            toucher.touchEventDelegate += Touched;
        }

        InvokeRepeating("SpawnBee", 0, 20);
    }

    private void Destroy()
    {
        if (toucher)
        {
            toucher.touchEventDelegate -= Touched;
        }

        StopCoroutine("Shake");
    }

    public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition)
    {
        if (iTouchType == TouchType.Began)
        {
            if (!isShaking)
            {
                StartCoroutine("Shake");
                BeeAttack();
            }
        }
    }

    /// <summary>
    /// Swings z by +5, -10, +10, -10, +10 and -5 degrees, which sum to zero, so the hive ends at
    /// its starting angle. Each wait matches its Rotate duration: 0.1 + 4 × 0.2 + 0.1 = 1 second in
    /// all.
    /// </summary>
    private IEnumerator Shake()
    {
        isShaking = true;

        Vector3 origin = transform.rotation.eulerAngles;
        Vector3 destination = origin;
        destination.z += 5;
        Utils.Rotate(this.gameObject, origin, destination, 0.1f);
        yield return new WaitForSeconds(0.1f);

        origin = destination;
        destination.z -= 10;
        Utils.Rotate(this.gameObject, origin, destination, 0.2f);
        yield return new WaitForSeconds(0.2f);

        origin = destination;
        destination.z += 10;
        Utils.Rotate(this.gameObject, origin, destination, 0.2f);
        yield return new WaitForSeconds(0.2f);

        origin = destination;
        destination.z -= 10;
        Utils.Rotate(this.gameObject, origin, destination, 0.2f);
        yield return new WaitForSeconds(0.2f);

        origin = destination;
        destination.z += 10;
        Utils.Rotate(this.gameObject, origin, destination, 0.2f);
        yield return new WaitForSeconds(0.2f);

        origin = destination;
        destination.z -= 5;
        Utils.Rotate(this.gameObject, origin, destination, 0.1f);
        yield return new WaitForSeconds(0.1f);

        isShaking = false;
    }

    private void SpawnBee()
    {
        bool beeReleased = false;

        // Scans in list order; beeReleased lets only the first Waiting bee spawn, even though the
        // loop runs to the end.
        foreach (BeeScript bee in bees)
        {
            if (!beeReleased && bee.state == BeeScript.BeeState.Waiting)
            {
                bee.Spawn();
                beeReleased = true;
            }
        }
    }

    private void BeeAttack()
    {
        bool beeReleased = false;

        // Same first-match rule as SpawnBee, but for bees already Flying; if none is flying, the
        // tap only shakes the hive.
        foreach (BeeScript bee in bees)
        {
            if (!beeReleased && bee.state == BeeScript.BeeState.Flying)
            {
                bee.Attack();
                beeReleased = true;
            }
        }
    }
}
