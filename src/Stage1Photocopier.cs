/*
 * Animates a photocopier that prints a sheet, holds it, then drops it, in an endless chain. Awake
 * records the paper's resting local position and clips the sprite to nothing. Each print waits
 * 60–120 s, picks one of six paper sprites and reveals the sheet in ten steps while it slides down
 * from one sprite-height above rest. HoldPaper then waits 30–90 s. DropPaper moves the sheet
 * straight down to paperOutSpot's height with a sway, then slides it further down while shrinking
 * its clip, and starts the next print.
 */
using System.Collections;
using UnityEngine;

public class Stage1Photocopier : MonoBehaviour
{
	public GameObject lidGO;
	
	public tk2dClippedSprite paperSprite;
	public Transform paperOutSpot;
	
	protected Vector3 paperInPos;

	void Awake()
	{
		paperInPos = paperSprite.transform.localPosition;
		
		// A zero-height clip rect hides the paper until the first print begins.
		paperSprite.ClipRect = new Rect(0f, 1f, 1f, 0f);
	}
	
	void Start()
	{
		StartCoroutine(WaitAndPrintPaper());
	}
	
	private IEnumerator WaitAndPrintPaper()
	{
		yield return new WaitForSeconds(Random.Range(60f, 120f));
		
		// The int Random.Range(0, 6) yields 0 to 5, choosing among six paper sprite names.
		paperSprite.SetSprite("Stage1_Paper" + Random.Range(0, 6));
		
		float printTime = 2.5f;
		
		float printIterations = 10f;
		float iterationsInverse = 1f / printIterations;
		
		// 2.5 s over 10 steps gives 0.25 s per step: 70% (0.175 s) is spent revealing and 30%
		// (0.075 s) pausing.
		float iterationTime = printTime / printIterations;
		
		float offset = paperSprite.GetBounds().size.y;
		
		// Start one full sprite-height above rest, so the sheet appears to emerge downward as it
		// is revealed.
		paperSprite.transform.localPosition = paperInPos + offset * Vector3.up;
		
		for(int i = 0; i < printIterations; i ++)
		{
			float iterationTimer = 0f;
			float modifiedIterationTime = 0.7f * iterationTime;
			
			// One sound plays per reveal step, ten per print.
			AudioController.instance.PlaySound(SoundEnum.soundDrill, null, 1f);
			
			while(iterationTimer < modifiedIterationTime)
			{
				iterationTimer += Time.deltaTime;
				
				// clipAmount climbs from i/10 to (i+1)/10 within a step; for example, halfway
				// through step 3 it is 0.3 + 0.05 = 0.35, so 35% of the sheet shows and the sprite
				// sits at 65% of its height above rest.
				float clipAmount = i * iterationsInverse + (iterationTimer / modifiedIterationTime) * iterationsInverse;
				
				paperSprite.transform.localPosition = paperInPos + (1f - clipAmount) * offset * Vector3.up;
				paperSprite.ClipRect = new Rect(0f, 0f, 1f, clipAmount);
				
				yield return null;
			}
			
			yield return new WaitForSeconds(0.3f * iterationTime);
		}
		
		// Snaps to the exact final state, because the last frame's timer can overshoot the step
		// time.
		paperSprite.transform.localPosition = paperInPos;
		paperSprite.ClipRect = new Rect(0f, 0f, 1f, 1f);
		
		yield return null;
		
		StartCoroutine(HoldPaper());
	}
	
	private IEnumerator HoldPaper()
	{
		yield return new WaitForSeconds(Random.Range(30f, 90f));
		
		StartCoroutine(DropPaper());
	}
	
	private IEnumerator DropPaper()
	{
		yield return null;
		
		float paperFallSpeed = 2f;
		// Only the vertical gap to paperOutSpot is kept, so this phase moves straight along y; at
		// 2 units per second, a 1-unit gap takes 0.5 s.
		Vector3 difference = paperOutSpot.transform.localPosition - paperInPos;
		difference.x = 0f;
		difference.z = 0f;
		
		float fallTime = difference.magnitude / paperFallSpeed;
		
		float fallTimer = 0f;
		
		AudioController.instance.PlaySound(SoundEnum.Swing1, null, 1f);

		while(fallTimer < fallTime)
		{
			fallTimer += Time.deltaTime;
			
			yield return null;

			// The tilt follows sin(π·t), rising to 12 degrees at mid-fall and returning to about 0
			// at the end.
			paperSprite.transform.localRotation = Quaternion.Euler(Mathf.Sin(Mathf.PI * (fallTimer / fallTime)) * 12f * Vector3.forward);

			paperSprite.transform.localPosition = paperInPos + (fallTimer / fallTime) * difference;
		}
		
		paperSprite.transform.localPosition = paperOutSpot.transform.localPosition;

		paperFallSpeed = 4.5f;

		float offset = paperSprite.GetBounds().size.y;

		// The second phase covers one sprite-height at 4.5 units per second while the clip rect's
		// y offset grows from 0 to 1.
		fallTime = offset / paperFallSpeed;
		fallTimer = 0f;

		AudioController.instance.PlaySound(SoundEnum.Swing2, 0.5f);

		while(fallTimer < fallTime)
		{
			fallTimer += Time.deltaTime;
			
			yield return null;

			paperSprite.ClipRect = new Rect(0f, fallTimer / fallTime, 1f, 1f);

			paperSprite.transform.localPosition = paperOutSpot.transform.localPosition + (fallTimer / fallTime) * offset * Vector3.down;
		}
		
		// A zero-height clip hides the sheet again before the next print cycle begins.
		paperSprite.ClipRect = new Rect(0f, 0f, 1f, 0f);
		
		StartCoroutine(WaitAndPrintPaper());
	}
}
