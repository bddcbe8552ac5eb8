/*
 * Animates the mouth closing in a bite. Start records each part's open local position and builds
 * its closed position by replacing one axis, then starts BiteTeethLoop. That loop tries a bite
 * every 15 to 24 s when the shared Stage23Mouth allows it. BiteTeeth closes the teeth and mouth
 * sides, darkens the box, holds, reopens, and keeps isBiting true throughout so the drill and
 * mouthwash wait. Unlocking stops the loop, bites at once if allowed, and then restarts the loop.
 */
using UnityEngine;
using System.Collections;

public class Stage23BiteScript : StageFeatureScript
{
    public Stage23Mouth stageMouth;
    public GameObject topTeeth;
    public GameObject bottomTeeth;
    public GameObject leftMouth;
    public GameObject rightMouth;
    public GameObject darkBox;
    public float darkBoxAlpha;
    public float closeTime = 0.2f;
    public float closedTime = 2.0f;
    public float openTime = 1.0f;
    public float topBiteHeight;
    public float bottomBiteHeight;
    public float leftBiteX;
    public float rightBiteX;
    Vector3 topOpenPos;
    Vector3 topClosePos;
    Vector3 bottomOpenPos;
    Vector3 bottomClosePos;
    Vector3 leftOpenPos;
    Vector3 leftClosePos;
    Vector3 rightOpenPos;
    Vector3 rightClosePos;
    Coroutine biteLoop;

    public bool isBiting { get; private set; }

    void Start()
    {
        topOpenPos = topTeeth.transform.localPosition;
        // The closed position is the open position with only y replaced; the bottom, left and
        // right parts follow the same pattern.
        topClosePos = topTeeth.transform.localPosition;
        topClosePos.y = topBiteHeight;
        bottomOpenPos = bottomTeeth.transform.localPosition;
        bottomClosePos = bottomTeeth.transform.localPosition;
        bottomClosePos.y = bottomBiteHeight;
        leftOpenPos = leftMouth.transform.localPosition;
        leftClosePos = leftMouth.transform.localPosition;
        leftClosePos.x = leftBiteX;
        rightOpenPos = rightMouth.transform.localPosition;
        rightClosePos = rightMouth.transform.localPosition;
        rightClosePos.x = rightBiteX;
        isBiting = false;
        // The loop handle is kept so UnlockHelper can stop it and avoid a second loop running.
        biteLoop = StartCoroutine(BiteTeethLoop());
    }

    protected override void OnFeatureUnlocked()
    {
        base.OnFeatureUnlocked();
        StartCoroutine(UnlockHelper());
    }

    IEnumerator UnlockHelper()
    {
        // Two frames pass before the loop is stopped and a bite is tried.
        yield return null;
        yield return null;
        if (biteLoop != null)
        {
            StopCoroutine(biteLoop);
        }
        if (stageMouth.CanDoAction())
        {
            StartCoroutine(BiteTeeth());
            // After an unlock bite, the same 10 s gap as in the loop comes before the loop
            // restarts.
            yield return new WaitForSeconds(10.0f);
        }
        biteLoop = StartCoroutine(BiteTeethLoop());
    }

    public IEnumerator BiteTeethLoop()
    {
        while (true)
        {
            // The integer overload of Range gives a whole number of seconds from 15 to 24.
            yield return new WaitForSeconds(UnityEngine.Random.Range(15, 25));
            if (stageMouth.CanDoAction())
            {
                StartCoroutine(BiteTeeth());
                // BiteTeeth runs on its own, so this gap starts with the bite; with the defaults
                // the bite lasts 0.2 + 2.0 + 1.0 = 3.2 s.
                yield return new WaitForSeconds(10.0f);
            }
        }
    }

    public IEnumerator BiteTeeth()
    {
        if (stageMouth.CanDoAction())
        {
            // The flag is only set inside the check, so a call made while another mouth action
            // runs does nothing.
            isBiting = true;
            Utils.MoveTo(topTeeth, topClosePos, closeTime);
            Utils.MoveTo(bottomTeeth, bottomClosePos, closeTime);
            Utils.MoveTo(leftMouth, leftClosePos, closeTime);
            Utils.MoveTo(rightMouth, rightClosePos, closeTime);
            Utils.FadeTo(darkBox, darkBoxAlpha, closeTime);
            AudioController.instance.PlaySound(SoundEnum.soundChipEating);
            // The first wait lets the close movement finish and the second holds the mouth shut.
            yield return new WaitForSeconds(closeTime);
            yield return new WaitForSeconds(closedTime);
            Utils.MoveTo(topTeeth, topOpenPos, openTime);
            Utils.MoveTo(bottomTeeth, bottomOpenPos, openTime);
            Utils.MoveTo(leftMouth, leftOpenPos, openTime);
            Utils.MoveTo(rightMouth, rightOpenPos, openTime);
            Utils.FadeTo(darkBox, 0f, openTime);
            yield return new WaitForSeconds(openTime);
            // isBiting clears only once the reopen time has passed.
            isBiting = false;
        }
    }
}
