/*
 * Cross-fades two sprites forever. screen1 starts opaque and screen2 transparent, and after each
 * random wait the two swap places over a one-second fade.
 */
using UnityEngine;
using System;
using System.Collections;

public class ScreensScript : MonoBehaviour
{
    public tk2dSprite screen1;
    public tk2dSprite screen2;

    private void Start()
    {
        screen1.color = new Color(1f, 1f, 1f, 1f);
        screen2.color = new Color(1f, 1f, 1f, 0f);
        StartCoroutine(SwitchScreens());
    }

    private IEnumerator SwitchScreens()
    {
        while (true)
        {
            // Integer Random.Range excludes its upper bound, so each wait is 15 to 29 seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(15, 30));
            Utils.FadeTo(screen1.gameObject, 0f, 1f);
            Utils.FadeTo(screen2.gameObject, 1f, 1f);

            yield return new WaitForSeconds(UnityEngine.Random.Range(15, 30));
            Utils.FadeTo(screen1.gameObject, 1f, 1f);
            Utils.FadeTo(screen2.gameObject, 0f, 1f);
        }
    }
}
