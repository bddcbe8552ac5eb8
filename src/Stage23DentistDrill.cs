/*
 * Two dentist actions are gated by Stage23Mouth. DrillTeeth slides the dentist in, moves the drill
 * in with its tip pushed forward halfway, runs particles and a looping drill sound while the drill
 * moves to a second point, and then reverses everything. EnterDentist only slides the dentist in
 * along a second path, holds, and slides out. Both keep isDrilling true for their whole run so
 * bite and mouthwash wait. DentistLoop triggers an action every 15 to 24 s, BlinkLoop swaps the
 * eye objects on its own schedule, and unlocking starts a visit at once when the mouth is free.
 */
using UnityEngine;
using System.Collections;

public class Stage23DentistDrill : StageFeatureScript
{
    public Stage23Mouth stageMouth;
    public GameObject dentistGO;
    public GameObject drillGO;
    public GameObject drillTipGO;
    public ParticleSystem drillTipPS;
    public float moveInDentistTime;
    public float moveOutDentistTime;
    public float moveInDrillTime;
    public float moveOutDrillTime;
    public float drillHoldTime;
    public float drillTipBackZ;
    public float drillTipFrontZ;
    public Transform dentistInPosition, dentistOutPosition;
    public Transform drillInPosition1, drillInPosition2, drillOutPosition;
    public float moveInDentistTime2;
    public float moveOutDentistTime2;
    public float dentistHoldTime;
    public Transform dentistInPosition2, dentistOutPosition2;
    public GameObject dentistEyesOpen;
    public GameObject dentistEyesClosed;

    public bool isDrilling { get; private set; }

    void Start()
    {
        StartCoroutine(DentistLoop());
        StartCoroutine(BlinkLoop());
        isDrilling = false;
    }

    protected override void OnFeatureUnlocked()
    {
        base.OnFeatureUnlocked();
        // This is checked here and again inside EnterDentist, so a busy mouth skips the unlock
        // visit.
        if (stageMouth.CanDoAction())
        {
            StartCoroutine(EnterDentist());
        }
    }

    public IEnumerator BlinkLoop()
    {
        while (true)
        {
            // The eyes stay open 4 to 7 whole seconds and then close for 0.2 s.
            yield return new WaitForSeconds(UnityEngine.Random.Range(4, 8));
            dentistEyesClosed.SetActive(true);
            dentistEyesOpen.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            dentistEyesClosed.SetActive(false);
            dentistEyesOpen.SetActive(true);
        }
    }

    public IEnumerator DentistLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(15, 25));
            if (stageMouth.CanDoAction())
            {
                // Random.value below 0.4 gives the drill about 40% of the time and the plain visit
                // 60%.
                if (UnityEngine.Random.value < 0.4f)
                {
                    StartCoroutine(DrillTeeth());
                }
                else
                {
                    StartCoroutine(EnterDentist());
                }
                // The 10 s gap starts when the action launches, not when it finishes.
                yield return new WaitForSeconds(10.0f);
            }
        }
    }

    public IEnumerator DrillTeeth()
    {
        if (stageMouth.CanDoAction())
        {
            isDrilling = true;
            // Snapping to the out position first makes every run start from the same place.
            dentistGO.transform.position = dentistOutPosition.position;
            Utils.MoveTo(dentistGO, dentistInPosition.position, moveInDentistTime);
            yield return new WaitForSeconds(moveInDentistTime);
            // Drill targets are passed as local positions, while the dentist moves between world
            // positions.
            Utils.MoveTo(drillGO, drillInPosition1.localPosition, moveInDrillTime);
            // The move-in time is split in half so the tip jumps to drillTipFrontZ midway through
            // the drill's approach.
            yield return new WaitForSeconds(moveInDrillTime / 2);
            Vector3 newPos = drillTipGO.transform.localPosition;
            newPos.z = drillTipFrontZ;
            drillTipGO.transform.localPosition = newPos;
            yield return new WaitForSeconds(moveInDrillTime / 2);
            drillTipPS.Play();
            AudioSource drillSource = AudioController.instance.PlaySound(SoundEnum.soundDrill);
            // PlaySound may return no source, so looping and the later Stop apply only when one
            // came back.
            if(drillSource != null)
            {
                drillSource.loop = true;
            }
            Utils.MoveTo(drillGO, drillInPosition2.localPosition, drillHoldTime);
            yield return new WaitForSeconds(drillHoldTime);
            if (drillSource != null)
            {
                drillSource.Stop();
            }
            drillTipPS.Stop();
            Utils.MoveTo(drillGO, drillOutPosition.localPosition, moveOutDrillTime);
            yield return new WaitForSeconds(moveOutDrillTime / 2);
            // newPos still holds the x and y read during the move-in; only z changes back to
            // drillTipBackZ.
            newPos.z = drillTipBackZ;
            drillTipGO.transform.localPosition = newPos;
            yield return new WaitForSeconds(moveOutDrillTime / 2);
            Utils.MoveTo(dentistGO, dentistOutPosition.position, moveOutDentistTime);
            yield return new WaitForSeconds(moveOutDentistTime);
            // Total time is moveInDentist + moveInDrill + drillHold + moveOutDrill +
            // moveOutDentist; for example 1 + 1 + 3 + 1 + 1 = 7 s.
            isDrilling = false;
        }
    }

    public IEnumerator EnterDentist()
    {
        if (stageMouth.CanDoAction())
        {
            isDrilling = true;
            dentistGO.transform.position = dentistOutPosition2.position;
            Utils.MoveTo(dentistGO, dentistInPosition2.position, moveInDentistTime2);
            yield return new WaitForSeconds(moveInDentistTime2);
            yield return new WaitForSeconds(dentistHoldTime);
            Utils.MoveTo(dentistGO, dentistOutPosition2.position, moveOutDentistTime2);
            yield return new WaitForSeconds(moveOutDentistTime2);
            isDrilling = false;
        }
    }
}
