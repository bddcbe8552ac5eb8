/*
 * Splashes the parent Water at this detector's x when a collider with a rigidbody enters, unless
 * it is tagged as a wall.
 */
using UnityEngine;

public class WaterDetector : MonoBehaviour
{
    private void OnTriggerEnter(Collider Hit)
    {
		Rigidbody Body = Hit.GetComponent<Rigidbody>();
        if (Body != null && !Hit.tag.Equals(GameConstants.TAG_WALL))
            transform.parent.GetComponent<Water>().Splash(transform.position.x, 0.15f);
    }
}
