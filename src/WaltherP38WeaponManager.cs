/*
 * A pistol manager adds hammer and shell-cover animation to the FPS gun. Firing swaps the hammer
 * to its off pose and records a start time. Update then runs AnimateShellCover each frame until
 * shellCoverTime has passed, moving the cover quickly from its begin pose to its end pose and
 * slowly back. It then restores the hammer and clears the start time. The begin and end poses are
 * cached in SelectWeapon.
 */
using UnityEngine;

public class WaltherP38WeaponManager : FPSGunWeaponManager
{
    public GameObject hammerOn;
    public GameObject hammerOff;
    public GameObject shellCover;
    public Transform shellCoverBeginTransform;
    public Transform shellCoverEndTransform;
    public float shellCoverTime = 0.1f;

    public bool animateShellRotation;

    /// <summary>
    /// -1 means idle; Update only animates while this is positive.
    /// </summary>
    protected float shellCoverStart = -1f;
    protected Vector3 shellCoverBeginPos;
    protected Vector3 shellCoverEndPos;
    protected Vector3 shellCoverStartRot;
    protected Vector3 shellCoverEndRot;

    public override void SelectWeapon()
    {
        hammerOn.SetActive(true);
        hammerOff.SetActive(false);

        base.SelectWeapon();

        // A missing pose transform counts as a zero position and rotation.
        shellCoverBeginPos = (shellCoverBeginTransform != null ? shellCoverBeginTransform.localPosition : Vector3.zero);
        shellCoverEndPos = (shellCoverEndTransform != null ? shellCoverEndTransform.localPosition : Vector3.zero);
        shellCoverStartRot = (shellCoverBeginTransform != null ? shellCoverBeginTransform.localRotation.eulerAngles : Vector3.zero);
        shellCoverEndRot = (shellCoverEndTransform != null ? shellCoverEndTransform.localRotation.eulerAngles : Vector3.zero);
    }

    protected override void Update()
    {
        base.Update();

        if(shellCoverStart > 0f)
        {
            AnimateShellCover();
        }
    }

    protected override void FireWeaponAnimation()
    {
        base.FireWeaponAnimation();

        DoShellCover();
    }

    protected virtual void DoShellCover()
    {
        if(shellCover != null)
        {
            shellCoverStart = Time.time;
            hammerOn.SetActive(false);
            hammerOff.SetActive(true);
        }
    }

    protected virtual void AnimateShellCover()
    {
        // The first 10% of shellCoverTime moves the cover out and the other 90% brings it back;
        // with 0.1 s that is 0.01 s out and 0.09 s back, so at start + 0.055 the factor is (0.055
        // - 0.01) / 0.09 = 0.5.
        if(Time.time <= shellCoverStart + (shellCoverTime * 0.1f))
        {
            shellCover.transform.localPosition = Vector3.Lerp(shellCoverBeginPos, shellCoverEndPos, (Time.time - shellCoverStart) / (shellCoverTime * 0.1f));
        }
        else if(Time.time <= shellCoverStart + shellCoverTime)
        {
            shellCover.transform.localPosition = Vector3.Lerp(shellCoverEndPos, shellCoverBeginPos, (Time.time - (shellCoverStart + (shellCoverTime * 0.1f))) / (shellCoverTime * 0.9f));
        }
        else if(Time.time > shellCoverStart + shellCoverTime)
        {
            // Frames overshoot the end time, so the cover snaps exactly to its begin pose.
            shellCover.transform.localPosition = shellCoverBeginPos;
            shellCoverStart = -1f;
            hammerOn.SetActive(true);
            hammerOff.SetActive(false);
        }

        // Rotation follows the same timing, but the Euler angles are lerped one component at a
        // time rather than as a quaternion.
        if(animateShellRotation)
        {
            if(Time.time <= shellCoverStart + (shellCoverTime * 0.1f))
            {
                shellCover.transform.localRotation = Quaternion.Euler(Vector3.Lerp(shellCoverStartRot, shellCoverEndRot, (Time.time - shellCoverStart) / (shellCoverTime * 0.1f)));
            }
            else if(Time.time <= shellCoverStart + shellCoverTime)
            {
                shellCover.transform.localRotation = Quaternion.Euler(Vector3.Lerp(shellCoverEndRot, shellCoverStartRot, (Time.time - (shellCoverStart + (shellCoverTime * 0.1f))) / (shellCoverTime * 0.9f)));
            }
            else if(Time.time > shellCoverStart + shellCoverTime)
            {
                shellCover.transform.localRotation = Quaternion.Euler(shellCoverStartRot);
            }
        }
    }
}
