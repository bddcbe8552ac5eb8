/*
 * Moves the ant in two legs driven by timePosition, which grows by moveSpeed per second. The first
 * leg lerps from the spawn point to wayPoint1 while shrinking from full size to 0.3. The second
 * leg goes from wayPoint1 to wayPoint2 with the ant flipped upside down. The base Update runs
 * afterwards each frame.
 */
using UnityEngine;

public class Stage24AntMoveScript : Stage24BaseAntScript 
{
    void Awake()
    {
        base.Awake();
        initPosition = transform.position;
        timePosition = 0;
        currentWayPoint = wayPoint1.transform.position;
        coin.transform.localPosition = Vector3.right * -0.6f + Vector3.up * -0.75f;
    }

    void Update()
    {
        timePosition += Time.deltaTime * moveSpeed;

        if (currentWayPoint.Equals(wayPoint1.transform.position))
        {
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 0.3f, timePosition);
            transform.position = Vector3.Lerp(initPosition, currentWayPoint, timePosition);
            // Within 0.25 units of wayPoint1 the second leg begins and timePosition restarts at 0;
            // with moveSpeed 0.5 each leg takes 2 s.
            if (Vector3.Distance(transform.position, wayPoint1.transform.position) < 0.25f)
            {
                currentWayPoint = wayPoint2.transform.position;
                timePosition = 0;
            }
        }
        else
        {
            transform.localScale = new Vector3(0.3f, -0.3f, 1);
            // Lerp clamps, so the ant stops at wayPoint2 once timePosition reaches 1.
            transform.position = Vector3.Lerp(wayPoint1.transform.position, wayPoint2.transform.position, timePosition);
        }

        base.Update();
    }
}
