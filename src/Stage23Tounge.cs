/*
 * Pulses the tongue's scale each frame with two sine waves of different speed: x stays between
 * 0.90 and 1.00, y between 0.85 and 1.05, and z is fixed at 1.
 */
using UnityEngine;

public class Stage23Tounge : MonoBehaviour
{
    private float minX = 0.95f;
    private float rangeX = 0.05f;
    private float xMultiplier = 2.0f;
    private float minY = 0.95f;
    private float rangeY = 0.1f;
    private float yMultiplier = 1.25f;

    void Update()
    {
        float newXScale = (Mathf.Sin(Time.time * xMultiplier) * rangeX) + minX;
        float newYScale = (Mathf.Sin(Time.time * yMultiplier) * rangeY) + minY;
        gameObject.transform.localScale = new Vector3(newXScale, newYScale, 1);
    }
}
