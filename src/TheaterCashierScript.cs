/*
 * Makes a cashier character throw weapons at intervals. Every 30 to 39 seconds a coroutine plays
 * Attack1, then Attack2, then Idle on the LWF sprite and creates a kinematic weapon. While
 * isThrowing is set, Update keeps that weapon on the item tracked in the animation. When Attack1
 * completes, the animation delegate calls LaunchWeapon, which stops the tracking, hands the weapon
 * to physics and pushes it up and to the left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TheaterCashierScript : MonoBehaviour
{
    public GameObject weaponPrefab;

    public LWFSprite cashierLWF;

    public float launchForce = 100f;

    private TheaterCashierWeaponScript throwWeapon;

    private bool isThrowing;

    private void Start()
    {
        cashierLWF.PlayAnimation("Idle", LWFAnimationClipType.Loop, 0);
        cashierLWF.animationCompleteDelegate += AnimationCompleteHelper;
        StartCoroutine(ThrowWeaponLoop());
    }

    private void Update()
    {
        if (isThrowing)
        {
            UpdateWeaponPosition();
        }
    }

    private IEnumerator ThrowWeaponLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(30, 40));
            StartThrowWeapon();
        }
    }

    private TheaterCashierWeaponScript CreateWeapon()
    {
        // The weapon spawns at x -100 and is made kinematic below, so it does not fall before
        // Update starts placing it on the tracked item.
        GameObject iSpawnedWeapon = Instantiate(weaponPrefab, new Vector3(-100f, 0f, 0f), Quaternion.identity) as GameObject;
        iSpawnedWeapon.SetActive(true);
        TheaterCashierWeaponScript iWeapon = null;

        if (iSpawnedWeapon != null)
        {
            iWeapon = iSpawnedWeapon.GetComponent<TheaterCashierWeaponScript>();

            if (iWeapon != null)
            {
                iWeapon.InitWeapon(0);
                iWeapon.weaponRigidbody.isKinematic = true;
                Singleton<WeaponController>.instance.RegisterWeapon(iSpawnedWeapon);
            }
            else
            {
                Debug.LogError("Unable to find WeaponScript in <" + iSpawnedWeapon + ">");
            }
        }

        return iWeapon;
    }
    
    private void StartThrowWeapon()
    {
        cashierLWF.PlayAnimation("Attack1", LWFAnimationClipType.PlayOnce, 0);
        cashierLWF.QueueAnimation("Attack2", LWFAnimationClipType.PlayOnce, 0);
        cashierLWF.QueueAnimation("Idle", LWFAnimationClipType.Loop, 0);
        throwWeapon = CreateWeapon();
        isThrowing = true;
    }

    private void UpdateWeaponPosition()
    {
        // A tracked position of exactly zero is treated as no tracking data, and the weapon keeps
        // its last pose.
        if (throwWeapon != null && cashierLWF.GetTrackedItemPosition() != Vector3.zero)
        {
            // The tracked position is scaled by 10 into local space, and the depth comes from the
            // prefab's own local z.
            throwWeapon.transform.localPosition = cashierLWF.GetTrackedItemPosition() * 10f + Vector3.forward * weaponPrefab.transform.localPosition.z;
            throwWeapon.transform.rotation = Quaternion.Euler(cashierLWF.GetTrackeItemRotation());
        }
    }

    private void LaunchWeapon()
    {
        isThrowing = false;
        
        if (throwWeapon != null)
        {
            // The rotation is reset before the throw, which drops the rotation copied from the
            // animation.
            throwWeapon.transform.localRotation = Quaternion.identity;
            throwWeapon.ThrowWeapon();

            // With launchForce at 100, the force is (-25, 75, 0): mostly upward, with some push to
            // the left.
            Vector3 release_velocity = new Vector3(-0.25f, 0.75f, 0);
            throwWeapon.weaponRigidbody.isKinematic = false;
            throwWeapon.weaponRigidbody.AddForce(launchForce * release_velocity);
        }
    }

    public void AnimationCompleteHelper(string animationName)
    {
        // The launch happens at the end of Attack1, before Attack2 plays.
        if (animationName == "Attack1")
        {
            LaunchWeapon();
        }
    }
}
