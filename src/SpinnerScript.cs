/*
 * Runs a prize wheel. After a random wait it enables its touch box, turns the outer ring and
 * blinks lights until touched. A touch plays the start clip and then the spin clip. Five seconds
 * later StopAndPrize plays the end clip, picks a coin prize at random and schedules the next
 * round. Touches count only while canSpin is set.
 */
using UnityEngine;

public class SpinnerScript : MonoBehaviour {
	
	private TouchableObject toucher;

	private bool canSpin;
	
	public GameObject outterSpinner;
	public GameObject[] lights;
	public LWFSprite spinnerLWF;
	
	private BoxCollider touchBox;
	
	public float minTimeBetween = 10;
	public float maxTimeBetween = 20;
	
	public int highPrize = 50;
	public int medPrize = 10;
	public int lowPrize = 3;
	
	public float highPrizeChance = 0.05f;
	public float medPrizeChance = 0.45f;

	public float outterDegree = 10;
	public float outterTravelTime = 1;
	public float blinkTime = 0.25f;

	// Use this for initialization
	void Start () {
		touchBox = GetComponent<BoxCollider>();
		// The collider stays off until StartCanSpin, so the wheel cannot be touched during the
		// wait.
		touchBox.enabled = false;
		
		// When the End clip finishes, the handler rewinds to frame 0 and stops, matching the state
		// set here.
		spinnerLWF.animationCompleteDelegate += AnimationCompletedHandler;

		spinnerLWF.SetAnimationFrame(0);
		spinnerLWF.Stop();
		
		canSpin = false;
		
		toucher = GetComponent<TouchableObject>();
		if(toucher){
			toucher.touchEventDelegate += Touched;
		}
		
		Invoke("StartCanSpin", Random.Range(minTimeBetween, maxTimeBetween));
	}
	
	public void StartCanSpin(){
		canSpin = true;
		touchBox.enabled = true;
		
		// Both repeats run until StopAndPrize cancels them.
		InvokeRepeating("RotateOutter", 0, outterTravelTime);
		InvokeRepeating("BlinkLights", 0, blinkTime);
	}
	
	private void RotateOutter(){
		Utils.RotateBy(outterSpinner, new Vector3(0, 0, outterDegree), outterTravelTime);
	}
	
	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition){
		if(canSpin){
			if(iTouchType == TouchType.Began){
				canSpin = false;

				touchBox.enabled = false;
				
				spinnerLWF.PlayAnimation("Start", LWFAnimationClipType.PlayOnce);
				spinnerLWF.QueueAnimation("Spin", LWFAnimationClipType.Loop);
				
				AudioController.instance.PlaySound(SoundEnum.soundStage17Spinner);
				Invoke("StopAndPrize", 5f);
			}
		}
	}
	
	private void StopAndPrize(){
		spinnerLWF.PlayAnimation("End", LWFAnimationClipType.PlayOnce);

		CancelInvoke("RotateOutter");
		CancelInvoke("BlinkLights");
		
		float prize = Random.value;
		
		int coins = 0;
		// The thresholds split [0, 1). With the defaults, 0.95 and up pays highPrize (5%), 0.5 up
		// to 0.95 pays medPrize (45%), and the rest pays lowPrize.
		if(prize >= 1 - highPrizeChance){
			coins = highPrize;
		}
		else if(prize >= 1- highPrizeChance-medPrizeChance){
			coins = medPrize;
		}
		else{
			coins = lowPrize;
		}
		
		Singleton<StageController>.instance.DropCoins(coins, spinnerLWF.transform.position);
		
		Invoke("StartCanSpin", Random.Range(minTimeBetween, maxTimeBetween));
	}
	
	private void BlinkLights(){
		foreach(GameObject g in lights){
			bool v = true;
			
			// Each light is set on or off independently, with even odds on every blink.
			if(Random.value >= 0.5f){
				v = false;
			}
			
			g.SetActive(v);
		}
	}

	void AnimationCompletedHandler(string anim){
		if(anim == "End"){
			spinnerLWF.SetAnimationFrame(0);
			spinnerLWF.Stop();
		}
	}
}
