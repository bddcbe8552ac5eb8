/*
 * Every ten seconds, starting at once, restarts one randomly picked particle system from the
 * bubbles array.
 */
using UnityEngine;

public class BubblesScript : MonoBehaviour
{

	public ParticleSystem[] bubbles;
	
	
	void Start()
	{
		InvokeRepeating("PlayBubblePS", 0, 10);
	}
	
	void PlayBubblePS()
	{
		int i = Random.Range(0, bubbles.Length);
		bubbles[i].Stop();
		bubbles[i].Play();
	}
	
}
