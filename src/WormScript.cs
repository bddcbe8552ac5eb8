/*
 * Sends a slime-trailing worm across the screen over and over and lets the player splat it.
 * WormLifeCycle, started in Start, plays a looping worm sound. Every timeBetweenWorm seconds it
 * shows the worm again, picks a start and end edge and points currentDirection between them, while
 * Update moves the worm along that direction each frame. Touched hides the worm and splatters the
 * screen until the next run sets canTouch again.
 */
using UnityEngine;
using System.Collections;

public class WormScript : MonoBehaviour 
{
	public LWFSprite wormLWF;
	
	public GameObject splatterPrefab;
	
	public ParticleSystem slimePS;
	
	public float timeBetweenWorm = 10.0f;
	public float wormSpeed = 1.0f;
	
	private TouchableObject toucher;
	
	private bool canTouch = false;
	
	private Vector3 currentDirection;
	private Vector3 startPoint;
	private Vector3 endPoint;
	
	private AudioSource wormSound;
	
	private Transform theTran;
	
	private void Start()
	{
		slimePS.enableEmission = false;
		theTran = transform;
		
		toucher = GetComponent<TouchableObject>();
		if (toucher)
		{
			toucher.touchEventDelegate += Touched;
		}
		
		startPoint = Vector3.zero;
		endPoint = Vector3.zero;
		 
		StartCoroutine("WormLifeCycle");
	}
	
	private void Update()
	{
		Vector3 currentPos = theTran.position;
		currentPos += currentDirection.normalized * wormSpeed;
		theTran.position = currentPos;
	}
	
	private void OnDestroy()
	{
		// Routes the destroy callback into Destroy, which stops the coroutine, removes the looping
		// sound and drops the touch subscription.
		Destroy();
	}
	
	private void Destroy()
	{
		StopCoroutine("WormLifeCycle");
		
		if(wormSound != null)
		{
			Destroy(wormSound);
		}
		
		if (toucher)
		{
			toucher.touchEventDelegate -= Touched;
		}
	}
	
	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition) 
	{
		if (iTouchType == TouchType.Began)
		{
			if(canTouch)
			{
				wormLWF.SetAlpha(0.0f);
				slimePS.enableEmission = false;
				
				canTouch = false;
				
				AudioController.instance.PlaySound(SoundEnum.SplatHit);
				
				// Five splatters per hit, each with the same settings at the worm's position.
				for(int i=0;i<5;i++)
				{
					Singleton<MainCameraScript>.instance.AddSplatterOnScreen(splatterPrefab, 5.0f, 5.0f, theTran.position, 2.0f, true);
				}
			}
		}
	}
	
	IEnumerator WormLifeCycle()
	{
		int start = 0;
		int end = 0;
		
		wormSound = AudioController.instance.PlaySound(SoundEnum.Worm);
		wormSound.loop = true;
		
		while(true)
		{
			wormLWF.SetAlpha(1.0f);
			canTouch = true;
			
			// Edges are 1 top, 2 right, 3 bottom and 4 left; the int Random.Range excludes its
			// upper bound, so start is 1 to 4 and the offset is 1 to 3.
			start = Random.Range(1,5);
			end = Random.Range(1,4);
			// Adding 1 to 3 and wrapping makes end differ from start; for example, start 3 plus 1
			// gives 0, which becomes 4, the left edge.
			end = (start+end)%4;
			
			if(end == 0)
			{
				end = 4;
			}
			
			switch(start)
			{
			case 1:
				startPoint.x = Random.Range(-3f,3f);
				startPoint.y = 9;
				break;
			case 2:
				startPoint.x = 12;
				startPoint.y = Random.Range(-2f,2f);
				break;
			case 3:
				startPoint.x = Random.Range(-3f,3f);
				startPoint.y = -9;
				break;
			case 4:
				startPoint.x = -12;
				startPoint.y = Random.Range(-2f,2f);
				break;
			}
			
			switch(end)
			{
			// The end range depends on the start edge; for example, a run from the right edge ends
			// on the top's left half, with x from -10 to 0.
			case 1:
				if(start == 2)
				{
					endPoint.x = Random.Range(-10f,0f);
				}
				else if(start == 3)
				{
					endPoint.x = Random.Range(-10f,10f);
				}
				else
				{
					endPoint.x = Random.Range(0f,10f);
				}
				endPoint.y = 9;
				break;
			case 2:
				endPoint.x = 12;
				if(start == 3)
				{
					endPoint.y = Random.Range(0f,7f);
				}
				else if(start == 4)
				{
					endPoint.y = Random.Range(-7f,7f);
				}
				else
				{
					endPoint.y = Random.Range(-7f,0f);
				}
				break;
			case 3:
				if(start == 1)
				{
					endPoint.x = Random.Range(-10f,10f);
				}
				else if(start == 2)
				{
					endPoint.x = Random.Range(-10f,0f);
				}
				else
				{
					endPoint.x = Random.Range(0f,10f);
				}
				endPoint.y = -9;
				break;
			case 4:
				endPoint.x = -12;
				if(start == 1)
				{
					endPoint.y = Random.Range(-7f,0f);
				}
				else if(start == 2)
				{
					endPoint.y = Random.Range(-7f,7f);
				}
				else
				{
					endPoint.y = Random.Range(0f,7f);
				}
				break;
			}
			
			startPoint.z = -10.1f;
			endPoint.z = -10.1f;
			
			currentDirection = endPoint - startPoint;
			
			Quaternion rotation = Quaternion.LookRotation(currentDirection, new Vector3(0, 0, -1));
			rotation.x = 0;
			rotation.y = 0;
			gameObject.transform.rotation = rotation;
			
			// Emission stays off across the jump to startPoint and for 0.1 seconds after it, so no
			// slime is emitted along the jump.
			slimePS.enableEmission = false;
			gameObject.transform.position = startPoint;
			yield return new WaitForSeconds(0.1f);
			slimePS.enableEmission = true;
			
			yield return new WaitForSeconds(timeBetweenWorm);
		}
	}
}
