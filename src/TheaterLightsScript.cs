/*
 * Sweeps a set of stage lights back and forth and now and then blinks one of them out. Awake sizes
 * everything to the shortest of the four inspector arrays, turns each light's min and max z angles
 * into rotations and starts LightOnOffLoop. Update runs a timer up and down and slerps every light
 * between its two rotations by the same fraction. From time to time one random beam flickers off,
 * stays off, then flickers back on; offLight holds its index, and -1 means all lights are on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TheaterLightsScript : MonoBehaviour
{
    public GameObject[] theaterLights;
    public GameObject[] theaterLightsBeam;
    public float[] theaterLightsMinRotationAngle;
    public float[] theaterLightsMaxRotationAngle;

    private Quaternion[] theaterLightsMinRotation;
    private Quaternion[] theaterLightsMaxRotation;

    private int numLights;
    private float timer;
    /// <summary>
    /// Multiplies the timer into a fraction from 0 to 1, so one sweep takes 1 / 0.4 = 2.5 seconds.
    /// </summary>
    private float moveTime = 0.4f;
    private bool goingUp = true;

    private int offLight = -1;

    private void Awake()
    {
        numLights = Mathf.Min(Mathf.Min(theaterLights.Length, theaterLightsBeam.Length), Mathf.Min(theaterLightsMinRotationAngle.Length, theaterLightsMaxRotationAngle.Length));

        theaterLightsMinRotation = new Quaternion[numLights];
        theaterLightsMaxRotation = new Quaternion[numLights];

        for (int i = 0; i < numLights; ++i)
        {
            theaterLightsMinRotation[i] = Quaternion.Euler(0, 0, theaterLightsMinRotationAngle[i]);
            theaterLightsMaxRotation[i] = Quaternion.Euler(0, 0, theaterLightsMaxRotationAngle[i]);
        }

        StartCoroutine(LightOnOffLoop());
    }

    private void Update()
    {
		// Once the fraction passes 1 the direction flips to down, and once it falls below 0 it
		// flips to up. Quaternion.Slerp clamps its fraction to 0..1, so the one-frame overshoot
		// past either end does not turn a light beyond its limits.
		if (timer*moveTime > 1)
        {
            goingUp = false;
            timer-= Time.deltaTime;
        }
        else if(timer*moveTime < 0)
        {
            goingUp = true;
            timer+=Time.deltaTime;
        }
        else
        {
            if (goingUp)
            {
                timer += Time.deltaTime;
            }
            else
            {
                timer -= Time.deltaTime;
            }
        }

        float t = timer * moveTime;
        for (int i = 0; i < numLights; ++i)
        {
            theaterLights[i].transform.localRotation = Quaternion.Slerp(theaterLightsMinRotation[i], theaterLightsMaxRotation[i], t);
        }
    }

    private IEnumerator LightOnOffLoop()
    {
        while (true)
        {
            // Integer range, so a light goes out every 60 to 89 seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(60, 90));
            StartCoroutine(TurnLightOff());
        }
    }

    private IEnumerator TurnLightOff()
    {
        // Does nothing if a light is already off, so at most one beam is off at a time.
        if (offLight == -1)
        {
            // Integer Random.Range excludes numLights, so the result is always an index below
            // numLights.
            offLight = Random.Range(0, numLights);

            theaterLightsBeam[offLight].SetActive(false);
            yield return new WaitForSeconds(0.1f);
            theaterLightsBeam[offLight].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            theaterLightsBeam[offLight].SetActive(false);
            yield return new WaitForSeconds(0.1f);
            theaterLightsBeam[offLight].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            theaterLightsBeam[offLight].SetActive(false);

            // The beam stays off for ten seconds after the flicker, then TurnLightOn restores it.
            yield return new WaitForSeconds(10f);
            StartCoroutine(TurnLightOn());
        }
    }

    private IEnumerator TurnLightOn()
    {
        if (offLight != -1)
        {
            // Five toggles that end on active, mirroring the off flicker.
            theaterLightsBeam[offLight].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            theaterLightsBeam[offLight].SetActive(false);
            yield return new WaitForSeconds(0.1f);
            theaterLightsBeam[offLight].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            theaterLightsBeam[offLight].SetActive(false);
            yield return new WaitForSeconds(0.1f);
            theaterLightsBeam[offLight].SetActive(true);
        }

        // Resetting to -1 lets the next TurnLightOff pick a light again.
        offLight = -1;
    }
}
