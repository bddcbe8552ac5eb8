/*
 * Moves this object right by Speed units per frame (not per second) and wraps it from beyond x =
 * 12 back to x = -12.
 */
using UnityEngine;

public class Stage20Clouds : MonoBehaviour
{
		public float Speed = 0.005f;
		void Start ()
		{

		}
	
		void Update ()
		{
				transform.position = transform.position + new Vector3 (Speed, 0, 0);
				if (transform.position.x > 12) {
						transform.position = new Vector3 (-12, transform.position.y, transform.position.z);
				}
		}
}
