/*
 * Plays random idle animations on a desk computer's screen and its two indicator lights. Start
 * hides the black overlay, character, screen and calculator sprites, sets light1 green and hides
 * light2. It then starts a scheduler that waits 10–20 s and picks one sequence from a single
 * uniform roll. Each sequence ends by starting the scheduler again, so one chain runs at a time
 * and the loop never ends. The sequences rely on the resting state Start sets up and restore it
 * before handing back.
 */
using System.Collections;
using UnityEngine;

public class Stage1ScreenSaver : MonoBehaviour
{
	public tk2dSprite joeSprite;

	public tk2dSprite blackSprite;

	public tk2dSprite screenSprite;
	public tk2dSprite calculatorSprite;

	public tk2dSprite light1;
	public tk2dSprite light2;

	public GameObject mouse;
	
	void Start()
	{
		blackSprite.gameObject.SetActive(false);
		joeSprite.gameObject.SetActive(false);

		screenSprite.gameObject.SetActive(false);
		calculatorSprite.gameObject.SetActive(false);

		// Green light1 with light2 hidden is the idle state that most sequences return to.
		light1.color = Color.green;
		light2.gameObject.SetActive(false);
		
		StartCoroutine(WaitAndDoSomething());
	}
	
	private IEnumerator WaitAndDoSomething()
	{
		yield return new WaitForSeconds(Random.Range(10f, 20f));
		
		// The thresholds give the screen-saver sequence 10% and each of sequences 2–6 and 1 a 15%
		// share; for example, a roll of 0.3 falls in [0.25, 0.4) and runs ComputerSequence3.
		float random = Random.value;
		
		if(random < 0.1f)
		{
			StartCoroutine(DoScreenSaverSequence());
		}
		else if(random < 0.25f)
		{
			StartCoroutine(ComputerSequence2());
		}
		else if(random < 0.4f)
		{
			StartCoroutine(ComputerSequence3());
		}
		else if(random < 0.55f)
		{
			StartCoroutine(ComputerSequence4());
		}
		else if(random < 0.7f)
		{
			StartCoroutine(ComputerSequence5());
		}
		else if(random < 0.85f)
		{
			StartCoroutine(ComputerSequence6());
		}
		else
		{
		  StartCoroutine(ComputerSequence1());
    }
	}
	
	/// <summary>
	/// Flickers light2 yellow ten times at 0.07 s per on/off cycle, about 0.7 s in all.
	/// </summary>
	private IEnumerator ComputerSequence1()
	{
		yield return null;
		
		light2.color = Color.yellow;

		for(int i = 0; i < 10; i++)
		{
			light2.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.035f);
			light2.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.035f);
		}
		
		StartCoroutine(WaitAndDoSomething()); 
	}
	
	/// <summary>
	/// Shows a screen image while light1 alternates cyan and yellow in step with light2 blinking
	/// blue: 20 cycles of 0.2 s, about 4 s.
	/// </summary>
	private IEnumerator ComputerSequence2()
	{
		yield return null;
		
		screenSprite.gameObject.SetActive(true);
		screenSprite.SetSprite("Stage1_ScreenFantasy");
		
		light2.color = Color.blue;
		
		for(int i = 0; i < 20; i++)
		{
			light2.gameObject.SetActive(true);
			
			light1.color = Color.cyan;

			yield return new WaitForSeconds(0.1f);

			light1.color = Color.yellow;

			light2.gameObject.SetActive(false);

			yield return new WaitForSeconds(0.1f);
		}
		
		screenSprite.gameObject.SetActive(false);
		
		light1.color = Color.green;
		
		StartCoroutine(WaitAndDoSomething());
	}
	
	/// <summary>
	/// Shows a screen image with light1 blue for 5 s, then returns to idle.
	/// </summary>
	private IEnumerator ComputerSequence3()
	{
		yield return null;
		
		screenSprite.gameObject.SetActive(true);
		screenSprite.SetSprite("Stage1_ScreenFacebook");
		
		light1.color = Color.blue;
		
		yield return new WaitForSeconds(5f);
		
		screenSprite.gameObject.SetActive(false);
		
		light1.color = Color.green;

		StartCoroutine(WaitAndDoSomething());
	}
	
	/// <summary>
	/// After 5 s of a screen image, shows the calculator while light2 blinks nine times each in
	/// green, yellow and red, about 0.63 s per colour. It then holds red for 0.7 s and clears the
	/// calculator, then the screen.
	/// </summary>
	private IEnumerator ComputerSequence4()
	{
		yield return null;
		
		screenSprite.gameObject.SetActive(true);
		screenSprite.SetSprite("Stage1_ScreenReddit");
		
		yield return new WaitForSeconds(5f);
		
		calculatorSprite.gameObject.SetActive(true);
		
		light2.color = Color.green;
		
		for(int i = 0; i < 9; i++)
		{
			light2.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.035f);
			light2.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.035f);
		}

		light2.color = Color.yellow;

		for(int i = 0; i < 9; i++)
		{
			light2.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.035f);
			light2.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.035f);
		}

		light2.color = Color.red;

		for(int i = 0; i < 9; i++)
		{
			light2.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.035f);
			light2.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.035f);
		}
		
		light2.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.7f);
		
		calculatorSprite.gameObject.SetActive(false);
		light2.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(0.7f);
		
		screenSprite.gameObject.SetActive(false);
		
		light1.color = Color.green;

		StartCoroutine(WaitAndDoSomething());
	}
	
	private IEnumerator ComputerSequence5()
	{
		yield return null;

		// Cycles both lights around the colour wheel. Each pass moves 255 units from one channel
		// to the next in 51 steps of 5, one step per frame, going red to green, green to blue and
		// blue to red. Three full wheels take 3 × 3 × 51 = 459 frames.
		int[] rgbColour = new int[3] {255, 0, 0};
		
		light2.gameObject.SetActive(true);
		
		for(int j = 0; j < 3; j++)
		{
			for(int decColour = 0; decColour < 3; decColour++)
			{
				// Each draining channel is paired with the next one, and blue wraps back to red.
				int incColour = (decColour == 2) ? 0 : decColour + 1;
				
				for(int i = 0; i < 255; i += 5)
				{
					// After the first pass, (255, 0, 0) has become (0, 255, 0); the channels never
					// leave the 0–255 range.
					rgbColour[decColour] -= 5;
					rgbColour[incColour] += 5;

					Color lightColor = new Color(rgbColour[0] / 255f, rgbColour[1] / 255f, rgbColour[2] / 255f);

					light1.color = lightColor;
					light2.color = lightColor;
                  
					yield return null;
				}
			}
		}
		
		light2.gameObject.SetActive(false);
		light1.color = Color.green;
		
		StartCoroutine(WaitAndDoSomething());
	}
	
	/// <summary>
	/// Blinks light1 nine times each in green, yellow and red, then holds it on for 0.7 s. It then
	/// shows a blue-screen image for 3 s, goes black with light1 off for 5 s, and fades the overlay
	/// out over 1 s.
	/// </summary>
	private IEnumerator ComputerSequence6()
	{
		yield return null;
		
		light1.color = Color.green;
		
		for(int i = 0; i < 9; i++)
		{
			light1.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.035f);
			light1.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.035f);
		}

		light1.color = Color.yellow;

		for(int i = 0; i < 9; i++)
		{
			light1.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.035f);
			light1.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.035f);
		}

		light1.color = Color.red;

		for(int i = 0; i < 9; i++)
		{
			light1.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.035f);
			light1.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.035f);
		}
		
		light1.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.7f);
		
    screenSprite.gameObject.SetActive(true);
    screenSprite.SetSprite("Stage1_ScreenBlueScreen");
    
    yield return new WaitForSeconds(3f);

    screenSprite.gameObject.SetActive(false);
    
	  blackSprite.gameObject.SetActive(true);
		light1.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(5f);

    light1.color = Color.green;
	  light1.gameObject.SetActive(true);
		
    float fadeInTime = 1f;
    float fadeInTimer = fadeInTime;
    
    while(fadeInTimer > 0f)
    {
      // Alpha falls from 1 toward 0 as the timer counts down.
      blackSprite.color = new Color(1f, 1f, 1f, fadeInTimer / fadeInTime);
      
      fadeInTimer -= Time.deltaTime;
      
      yield return null;
    }
    
    blackSprite.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(1f);
		
		StartCoroutine(WaitAndDoSomething());
	}
	
	/// <summary>
	/// Fades the black overlay in over 2.5 s while light1's alpha fades out, then turns light1 red.
	/// After 0.5 s the character sprite is revealed as the overlay fades away over 1 s, and the
	/// mouse then wiggles twice before the chain continues.
	/// </summary>
	private IEnumerator DoScreenSaverSequence()
	{
		blackSprite.gameObject.SetActive(true);
		blackSprite.color = new Color(1f, 1f, 1f, 0f);
		
		light1.color = new Color(0f, 1f, 0f, 1f);
		
		float fadeInTime = 2.5f;
		float fadeInTimer = 0f;
		
		while(fadeInTimer < fadeInTime)
		{
			blackSprite.color = new Color(1f, 1f, 1f, (fadeInTimer / fadeInTime));
			
			light1.color = new Color(0f, 1f, 0f, 1f - (fadeInTimer / fadeInTime));
			
			fadeInTimer += Time.deltaTime;
			
			yield return null;
		}
		
		// Snaps to fully opaque, since the loop exits just short of or past 2.5 s.
		blackSprite.color = new Color(1f, 1f, 1f, 1f);
		
		light1.color = new Color(1f, 0f, 0f, 1f);
		
		yield return new WaitForSeconds(0.5f);
		
		fadeInTime = 1f;
		fadeInTimer = fadeInTime;
		
		joeSprite.gameObject.SetActive(true);
		
		while(fadeInTimer > 0f)
		{
			blackSprite.color = new Color(1f, 1f, 1f, fadeInTimer / fadeInTime);
			
			fadeInTimer -= Time.deltaTime;
			
			yield return null;
		}
		
		blackSprite.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(2.5f);
		
		// The mouse's resting position is captured so the first wiggle is measured from it and
		// returns to it.
		Vector3 mousePos = mouse.transform.localPosition;
		
		fadeInTime = 0.3f;
		fadeInTimer = 0f;
		
		while(fadeInTimer < fadeInTime)
		{
			fadeInTimer += Time.deltaTime;
			
			// One sine half-cycle over 0.3 s moves the mouse up to 0.15 units left and back.
			mouse.transform.localPosition = mousePos + (Mathf.Sin((fadeInTimer / fadeInTime) * Mathf.PI) * 0.15f) * Vector3.left;
			
			yield return null;
		}
		
		mouse.transform.localPosition = mousePos;
		
		joeSprite.gameObject.SetActive(false);
		
		light1.color = new Color(0f, 1f, 0f, 1f);
		
		fadeInTime = 0.7f;
		fadeInTimer = 0f;
		
		while(fadeInTimer < fadeInTime)
		{
			fadeInTimer += Time.deltaTime;
			
			// 4π over 0.7 s gives two full oscillations, swinging up to 0.15 units left and right
			// of rest.
			mouse.transform.localPosition = mousePos + (Mathf.Sin((fadeInTimer / fadeInTime) * 4f * Mathf.PI) * 0.15f) * Vector3.left;
			
			yield return null;
		}
		
		StartCoroutine(WaitAndDoSomething());     
	}
}
