/*
 * A thwomp that eases down from its spawn point to a fixed floor height, shows a ground hit,
 * waits, rises back and then destroys itself. Each step is scheduled with Invoke using downTime,
 * stayTime and upTime.
 */
using UnityEngine;

public class ThwompWeaponScript : WeaponScript
{
    private Vector3 startPos;
    private Vector3 endPos;

    public GameObject hitGroundPS;

    public float downTime = 0.75f;
    public float stayTime = 0.5f;
    public float upTime = 1f;

    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);

        startPos = this.transform.position;
        endPos = startPos;
        // hard fix position

        if (GameModel.IsIPad())
        {
            endPos.y = -5.6f;
        }
        else
        {
            endPos.y = -3.8f;
        }

        Utils.MoveTo(gameObject, endPos, downTime, 0.0f, EZAnimation.EASING_TYPE.QuadraticIn);


        // Hit fires when the fall ends and MoveUp after the pause. With the defaults that is 0.75
        // s and 1.25 s, and Done follows at 2.25 s.
        Invoke("Hit", downTime);
        Invoke("MoveUp", downTime + stayTime);
    }

    private void Hit()
    {
        Vector3 pos = this.transform.position;
        pos.z -= 0.1f;
        // The ground particle appears 0.7 below the thwomp and 0.1 lower in z.
        pos.y -= .7f;
        GameObject ps = (GameObject)Instantiate(hitGroundPS, pos, Quaternion.identity);
        AudioController.instance.PlaySound(SoundEnum.CloudSwordHitGround, this.transform.position);
    }

    private void MoveUp()
    {
        Utils.MoveTo(gameObject, startPos, upTime, 0.0f, EZAnimation.EASING_TYPE.QuadraticIn);
        Invoke("Done", upTime);
    }

    public void Done()
    {
        DestroyWeapon();
    }
}
