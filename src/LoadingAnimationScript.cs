/*
 * Plays the loading-screen transition in two halves. ShowLoadingScreen hides the text, makes the
 * background transparent and runs ShrinkStencilIn, CameraShakeIn and FadeColorIn in turn, then
 * fires LoadingAnimationInDone. HideLoadingScreen runs FadeColorOut and then GrowStencilOut, and
 * fires LoadingAnimationOutDone. Each coroutine advances the shared frameNum from 0 towards 1 in
 * steps about 0.033 seconds apart, resets it, and starts the next coroutine by name, so the two
 * halves must not run at the same time.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoadingAnimationScript : MonoBehaviour {

    public              GameObject          joeStencil;
    public              tk2dSprite          BackgroundSprite;
    public              tk2dTextMesh        loadingText;

    /// <summary>
    /// Progress of whichever coroutine is running, going from 0 to at least 1; each coroutine
    /// resets it to 0 when it ends.
    /// </summary>
    private             float               frameNum = 0.0f;

    /// <summary>
    /// Optional callbacks; each is checked for null before it is invoked at the end of its half.
    /// </summary>
    public              Action              LoadingAnimationInDone;
    public              Action              LoadingAnimationOutDone;

    void Start() {
        loadingText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("LOADING");
    }

    public void ShowLoadingScreen() {

        loadingText.gameObject.SetActive(false);
        BackgroundSprite.color = new Color(BackgroundSprite.color.r, BackgroundSprite.color.g, BackgroundSprite.color.b, 0.0f);
        frameNum = 0;

        // Start Animating
        StartCoroutine("ShrinkStencilIn");

    }

    public void HideLoadingScreen() {

        frameNum = 0;

        StartCoroutine("FadeColorOut");

    }

    IEnumerator ShrinkStencilIn() {

        while (frameNum < 1) {
            frameNum+=1.0f/10;
            // Mathf.Lerp clamps its t to the range 0 to 1, so a step that takes frameNum past 1
            // still ends exactly at scale 0.8 and rotation 0.
            joeStencil.transform.localScale = new Vector3(Mathf.Lerp(20, 0.8f, frameNum), Mathf.Lerp(20, 0.8f, frameNum), 1);
            joeStencil.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Lerp(-30, 0, frameNum));
            yield return new WaitForSeconds(0.03333f);
        }
        frameNum =0 ;

        StartCoroutine("CameraShakeIn");

    }

    IEnumerator CameraShakeIn() {

        while (frameNum < 1) {
            // Steps of 0.4 reach 1 in three frames: 0.4, 0.8 and then 1.2, which Lerp clamps to
            // scale 1.
            frameNum+=0.4f;
            joeStencil.transform.localScale = new Vector3(Mathf.Lerp(0.8f, 1, frameNum), Mathf.Lerp(0.8f, 1f, frameNum), 1);
            yield return new WaitForSeconds(0.03333f);
        }
        frameNum =0 ;

        StartCoroutine("FadeColorIn");

    }

    IEnumerator FadeColorIn() {

        loadingText.gameObject.SetActive(true);
        while (frameNum < 1) {
            frameNum+=0.20f;
            BackgroundSprite.color = new Color(BackgroundSprite.color.r,BackgroundSprite.color.g,BackgroundSprite.color.b, Mathf.Lerp(0,1, frameNum));
            // The text copies the background colour at each step, alpha included, so both fade
            // together.
            loadingText.color = BackgroundSprite.color;
            yield return new WaitForSeconds(0.03333f);
        }

        frameNum = 0;

        if (LoadingAnimationInDone != null) LoadingAnimationInDone();

    }

    IEnumerator WaitDeleteMe() {
        while (frameNum < 1) {
            frameNum+=0.2f;
            yield return new WaitForSeconds(0.03333f);
        }

        frameNum = 0;
        StartCoroutine("FadeColorOut");
    }

    IEnumerator FadeColorOut() {

        // Holds the fully opaque screen for 0.2 seconds before fading out.
        yield return new WaitForSeconds(0.2f);

        while (frameNum < 1) {
            frameNum+=0.20f;
            BackgroundSprite.color = new Color(BackgroundSprite.color.r,BackgroundSprite.color.g,BackgroundSprite.color.b, Mathf.Lerp(1,0, frameNum));
            loadingText.color = BackgroundSprite.color;
            yield return new WaitForSeconds(0.03333f);
        }
        loadingText.gameObject.SetActive(false);
        frameNum = 0;

        StartCoroutine("GrowStencilOut");
    }

    IEnumerator GrowStencilOut() {

        while (frameNum < 1) {
            frameNum+=1.0f/10;
            joeStencil.transform.localScale = new Vector3(Mathf.Lerp(1, 40f, frameNum), Mathf.Lerp(1, 40f, frameNum), 1);
            joeStencil.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Lerp(0, 30, frameNum));
            yield return new WaitForSeconds(0.03333f);
        }
        frameNum =0 ;

        if (LoadingAnimationOutDone != null) LoadingAnimationOutDone();

    }

    IEnumerator WaitDeleteMe2() {
        while (frameNum < 1) {
            frameNum+=0.2f;
            yield return new WaitForSeconds(0.03333f);
        }

        frameNum = 0;
        BackgroundSprite.color = new Color(BackgroundSprite.color.r,BackgroundSprite.color.g,BackgroundSprite.color.b, 0.0f);

        StartCoroutine("ShrinkStencilIn");
    }
}
