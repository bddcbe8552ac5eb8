/*
 * A spawned ant follows a two-leg path. It spins at turnSpeed degrees per second while lerping
 * from its spawn point to backWayPoint1. Within 0.25 units of that point it switches to a straight
 * lerp toward backWayPoint2, with timePosition restarting at 0. Awake schedules RemoveAnt after
 * destroyTime and flips between two sprite frames every animationTime seconds.
 */
using UnityEngine;

public class Stage24BackAntFeatureScript : Stage24BaseAntScript 
{
    void Awake()
    {
        base.Awake();
        Invoke("RemoveAnt", destroyTime);
        // The first frame flip comes after animationTime, not immediately.
        InvokeRepeating("SetFrame", animationTime, animationTime);
        initPosition = transform.position;
        currentWayPoint = backWayPoint1.transform.position;

        coin.transform.localScale = Vector3.one * 0.5f;
        // Vector3.left scaled by -0.25 places the coin 0.25 units to the right.
        coin.transform.localPosition = Vector3.left * -0.25f;
    }

    void Update()
    {
        timePosition += Time.deltaTime * moveSpeed;

        if (currentWayPoint.Equals(backWayPoint1.transform.position))
        {
            transform.Rotate(Vector3.forward * Time.deltaTime * turnSpeed);
            transform.position = Vector3.Lerp(initPosition, currentWayPoint, timePosition);
            if (Vector3.Distance(transform.position, backWayPoint1.transform.position) < 0.25f)
            {
                currentWayPoint = backWayPoint2.transform.position;
                timePosition = 0;
            }
        }
        else
        {
            // Lerp clamps at 1, so the ant waits at backWayPoint2 until RemoveAnt runs.
            transform.position = Vector3.Lerp(backWayPoint1.transform.position, backWayPoint2.transform.position, timePosition);
        }

        base.Update();
    }

    void SetFrame()
    {
        if (isFrame1)
        {
            sprite.SetSprite("Stage24SideAnt1");
        }
        else
        {
            sprite.SetSprite("Stage24SideAnt2");
        }
        // The flag is toggled after each call, so the two frames alternate every animationTime
        // seconds.
        isFrame1 = !isFrame1;
    }
}
