using UnityEngine;

/// <summary>
/// Sways the flower around z by a random 7 to 9 degrees, one swing every 3 or 4 seconds.
/// </summary>
public class FlowerScript : MonoBehaviour
{
	//Tween Vars 
	private float rndDuration = 0.0f;
	private float rndDegrees = 0.0f;
	private bool goingRight = true; //left to right then right to left
	private bool firstPass = true;

	void Start()
	{
		goingRight = true;

		//start swaying in a random direction
		if (Random.value > .5f) {
			goingRight = false;
		}

		// Int Random.Range leaves out the upper bound, so these give 7 to 9 and 3 to 4.
		rndDegrees = Random.Range(7, 10);
		rndDuration = Random.Range(3, 5);
		InvokeRepeating("Flow", 0.0f, rndDuration);
	}
	
	//control flower movement (tween)
	private void Flow()
	{
		goingRight = ! goingRight;
		
		Vector3 originalDegrees;
		originalDegrees = transform.rotation.eulerAngles;
		
		Vector3 goalDegrees = originalDegrees;

		// The first swing starts from the rest angle and only goes one amplitude; later swings
		// cross the full arc of twice that.
		if (firstPass)
		{
			if (goingRight)
			{
				goalDegrees.z -= rndDegrees;
			}
			else
			{
				goalDegrees.z += rndDegrees;
			}

			firstPass = false;
		}
		else
		{
			if (goingRight)
			{
				goalDegrees.z -= rndDegrees * 2f; //times 2 to swing across to the other side
			}
			else
			{
				goalDegrees.z += rndDegrees * 2f; //times 2 to swing across to the other side
			}
		}


		Utils.Rotate(gameObject, originalDegrees, goalDegrees, rndDuration);		
	}
}
