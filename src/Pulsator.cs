/*
 * Repeatedly scales the object from scaleFrom to scaleTo and back while enabled, waiting between
 * pulses and inserting a longer pause every few pulses. Enabling restarts the cycle from
 * scaleFrom; disabling stops it and restores scaleFrom.
 */
using UnityEngine;

public class Pulsator : MonoBehaviour
{

    public Vector3 scaleFrom = Vector3.one;
    public Vector3 scaleTo = Vector3.one;
    public float pulsateTime = 0.5f;
    public float waitTimeBetweenPulsate = 1f;
    public int pulsatesBetweenLongPause;
    public float longPauseTime = 1f;
    private int longPauseCountDown;

    void OnEnable()
    {
        LeanTween.cancel(gameObject);
        transform.localScale = scaleFrom;
        longPauseCountDown = pulsatesBetweenLongPause;
        Pulsate();
    }

    void Pulsate()
    {
        CancelInvoke("Pulsate");
        // Each pulse goes out and back once, each leg taking half of pulsateTime. The next pulse
        // is scheduled from the completion callback, so the wait starts after the pulse ends.
        LeanTween.scale(gameObject, scaleTo, pulsateTime / 2).setLoopPingPong(1).setOnComplete(delegate()
        {
            float waitTime = waitTimeBetweenPulsate;
            if (pulsatesBetweenLongPause > 0)
            {
                // With pulsatesBetweenLongPause set to 3, the waits run short, short, long and
                // then repeat; at 0 or below, the long pause is never used.
                longPauseCountDown--;
                if (longPauseCountDown == 0)
                {
                    waitTime = longPauseTime;
                    longPauseCountDown = pulsatesBetweenLongPause;
                }
            }
            Invoke("Pulsate", waitTime);
        });

    }

    void OnDisable()
    {
        CancelInvoke("Pulsate");
        LeanTween.cancel(gameObject);

        transform.localScale = scaleFrom;
    }
}
