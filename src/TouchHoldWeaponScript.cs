/*
 * A weapon follows a held touch, easing toward the touch point and, when lookRotation is set,
 * turning each frame to face the nearest boss's head. Hiding it moves it off screen.
 */
using UnityEngine;

public class TouchHoldWeaponScript : WeaponScript
{
    protected BossScript boss;
    public bool lookRotation = true;
    public float maxDragSpeed = 10f;

    private float lastMoveTime;

    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);

        boss = Singleton<BossController>.instance.GetClosestBoss(transform.position);
    }

    protected override void Update()
    {
        base.Update();

        if(lookRotation)
        {
            if(boss == null)
            {
                boss = Singleton<BossController>.instance.GetClosestBoss(transform.position);
            }

            Quaternion lookRotation = Quaternion.LookRotation(boss.head.transform.position - transform.position, new Vector3(0f, 0f, -1f));
            // Zeroing x and y keeps only the z and w parts of the quaternion, which limits the
            // turn to the screen plane.
            lookRotation.x = 0f;
            lookRotation.y = 0f;
            gameObject.transform.rotation = lookRotation;
        }
    }

    public virtual void ShowWeapon(Vector3 pos)
    {
        boss = Singleton<BossController>.instance.GetClosestBoss(pos);

        MoveWeapon(pos);
    }

    public virtual void MoveWeapon(Vector3 pos)
    {
        float timeElapsed = Time.time - lastMoveTime;
        Vector3 weaponPosition = pos;
        weaponPosition.z = (weaponInFrontOfBoss ? -0.5f : 0.1f);
        // The lerp factor grows with the time since the last move; with maxDragSpeed 10, a gap of
        // 0.05 s moves the weapon halfway and a gap of 0.1 s or more reaches the target.
        transform.position = Vector3.Lerp(transform.position, weaponPosition, timeElapsed * maxDragSpeed);
        lastMoveTime = Time.time;
    }

    public virtual void HideWeapon()
    {
        transform.position = GameConstants.POS_OFF_SCREEN;
    }
}
