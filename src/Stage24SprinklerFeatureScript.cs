/*
 * Cycles the sprinklers in ten-second phases. While they are on, the particles play, a sound plays
 * every 0.7 s, and a droplet object drops from y 5 at a random x every 1.5 s. StopSprinklers
 * cancels the repeats and schedules the next start.
 */
using UnityEngine;

public class Stage24SprinklerFeatureScript : MonoBehaviour {

	public float timeForSprinklers = 20f;
	
	public GameObject waterDroplets;
	public ParticleSystem[] ps;

	private bool isSprinklerOn = false;
	private float sprinklerSpeed;
	private float sprinklerSize;
	
	private float maxSpeed = 8f;
	private float maxSize = 1f;
	
	private float sprinklerCounter = 0f;
	
	public AudioClip[] sprinklerSounds;
	
	// Use this for initialization
	void Awake () {
		StartSprinklers();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void StartSprinklers()
	{
		foreach (ParticleSystem particles in ps)
		{
			particles.Play ();
		}
		InvokeRepeating ("PlaySounds",0f,.7f);
		InvokeRepeating("CreateWaterDroplets",0.5f,1.5f);
		
		Invoke ("StopSprinklers",10f);
	}

	private void PlaySounds()
	{
		AudioController.instance.PlaySound(sprinklerSounds,transform.position );
	}
	
	
	private void StopSprinklers()
	{
		foreach (ParticleSystem particles in ps)
		{
			particles.Stop ();
		}
		
		// Without arguments, CancelInvoke clears every Invoke on this component. The restart is
		// scheduled after the cancel so that it survives.
		CancelInvoke ();
		Invoke ("StartSprinklers",10f);
	}
	
	private void CreateWaterDroplets()
	{
		// Vector3.left times a value in -10..10 gives an x in that same range.
		Instantiate (waterDroplets , Vector3.up * 5f + Vector3.left *Random.Range (-10f,10f) ,Quaternion.identity );
	}
	
}
