/*
 * Shuffles the ant sideways, flipping between left and right every upAndDownRate seconds.
 */
using UnityEngine;

public class Stage24AntHillAntFeatureScript : MonoBehaviour
{
    float time;
    public float upAndDownRate;
    public float speed;
    bool isUp;

    void Update()
    {
        time += Time.deltaTime;
        if (time > upAndDownRate)
        {
            time = 0;
            isUp = !isUp;
        }
        Vector3 direction = !isUp ? Vector3.left : Vector3.right;
        // speed is applied per frame rather than per second, so the distance covered depends on
        // frame rate.
        transform.Translate(direction * speed);
    }
}
