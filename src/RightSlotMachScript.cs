/*
 * Runs a slot machine with several reel animations. After a random wait it blinks its top light
 * and accepts one touch, which pulls the handle, spins each reel in turn and scores the result.
 * Reel states are RollerState values: a spin plays a start clip, loops, then plays the stop clip
 * ten entries past the new random start value. Three, four or five matching symbols drop the
 * small, medium or large coin prize and play the win animation. The machine then waits again.
 */
using UnityEngine;
using System.Collections;

public class RightSlotMachScript : MonoBehaviour {

	private enum SlotState {Idle, Win};
	private enum RollerState {Loop,
		Roll1Start, Roll2Start, Roll3Start, Roll4Start, Roll5Start,
		Roll1Start_alt, Roll2Start_alt, Roll3Start_alt, Roll4Start_alt, Roll5Start_alt,
		Roll1Stop, Roll2Stop, Roll3Stop, Roll4Stop, Roll5Stop,
		Roll1Stop_alt, Roll2Stop_alt, Roll3Stop_alt, Roll4Stop_alt, Roll5Stop_alt
	};

	public LWFSprite machLWF;
	public LWFSprite personLWF;
	
	public LWFSprite[] rollerLWFs;
	/// <summary>
	/// Per reel, the RollerState value last played or chosen.
	/// </summary>
	private int[] currentState;
	
	public GameObject handle;
	
	public GameObject topLight;
	
	public int smallPrize = 5;
	public int medPrize = 10;
	public int largePrize = 100;
	
	private bool canPlay;
	public float minTimeBetween = 10;
	public float maxTimeBetween = 20;

	// Use this for initialization
	void Start () {
		topLight.SetActive(false);
		machLWF.PlayAnimation(SlotState.Idle, LWFAnimationClipType.Loop);
		personLWF.Stop();
		personLWF.SetAnimationFrame(1);
		Invoke("DelayIdle", Random.Range(0.1f, 1f));
		
		currentState = new int[rollerLWFs.Length];
		
		for(int i=0; i < rollerLWFs.Length; i++){
			// Int Range excludes its maximum, so each reel shows a stop clip from 11 to 19.
			int r = Random.Range(11, 20);
			rollerLWFs[i].PlayAnimation((RollerState)r, LWFAnimationClipType.PlayOnce);
			
			currentState[i] = r;
		}

		canPlay = false;
		// Play is refused until this random wait has passed.
		Invoke("CanPlay", Random.Range(minTimeBetween, maxTimeBetween));
	}
	
	private void DelayIdle(){
		machLWF.PlayAnimation(SlotState.Idle, LWFAnimationClipType.Loop);
		personLWF.PlayAnimation(SlotState.Idle, LWFAnimationClipType.Loop);
	}
	
	private void CanPlay(){
		canPlay = true;
		
		InvokeRepeating("LightLoop", 0, 0.25f);
	}
	
	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition){
		if(iTouchType == TouchType.Began){
			if(canPlay){
				canPlay = false;
				CancelInvoke("LightLoop");
				topLight.SetActive(false);
				
				StartCoroutine("PlaySlotMach");
			}
		}
	}
	
	private IEnumerator PlaySlotMach(){
		AudioController.instance.PlaySound(SoundEnum.stage17Slot, null, 0.5f);
		
		Utils.RotateBy(handle, new Vector3(0f, 0f, 90f), 0.3f, 0, EZAnimation.EASING_TYPE.QuadraticIn, null, null);
		yield return new WaitForSeconds(0.3f);
		Utils.RotateBy(handle, new Vector3(0f, 0f, -90f), 0.5f);
		
		for(int i=0; i < rollerLWFs.Length; i++){
			StartCoroutine(PlaySpinner(i));
			yield return new WaitForSeconds(0.2f);
		}
		
		handle.transform.rotation = Quaternion.identity;
		// The wait covers the two seconds before the last reel's stop clip plays.
		yield return new WaitForSeconds(3f);
		
		for(int i=0; i < rollerLWFs.Length; i++){
			int count = 1;
			int plate1 = currentState[i];
			// Start values 6 to 9 are the alternate clips of symbols 1 to 4, so subtracting 5
			// compares symbols.
			if(plate1 > 5){
				plate1 = plate1 - 5;
			}
			// Only later reels matching reel i are counted, so the first reel of a matching group
			// sees the full count.
			for(int j=i+1; j < rollerLWFs.Length; j++){
				int plate2 = currentState[j];
				if(plate2 > 5){
					plate2 = plate2 - 5;
				}
				// Example: states 2, 7, 3, 2, 9 become symbols 2, 2, 3, 2, 4. Reel 0 finds two
				// matches, so count is 3 and the small prize is paid.
				if(plate1 == plate2){
					count++;
				}
			}
			
			if(count == 5){
				Win(largePrize);
				
				// Ends the outer loop after the first winning group, so at most one prize is paid.
				i = rollerLWFs.Length;
			}
			else if(count == 4){
				Win(medPrize);
				
				i = rollerLWFs.Length;
			}
			else if(count == 3){
				Win(smallPrize);
				
				i = rollerLWFs.Length;
			}
		}
		
		Invoke("CanPlay", Random.Range(minTimeBetween, maxTimeBetween));
	}
	
	private IEnumerator PlaySpinner(int iSpinner){
		// Values outside 1 to 10 are reset to 1 so a start clip plays. This includes the stop
		// values 11 to 19 set in Start.
		if(currentState[iSpinner] <= 0 || currentState[iSpinner] > 10){
			currentState[iSpinner] = 1;
		}
		
		rollerLWFs[iSpinner].PlayAnimation((RollerState)currentState[iSpinner], LWFAnimationClipType.PlayOnce);
		rollerLWFs[iSpinner].QueueAnimation(RollerState.Loop, LWFAnimationClipType.Loop);
		
		// The new value from 1 to 9 is stored before the wait, and scoring reads it.
		currentState[iSpinner] = Random.Range(1, 10);
		
		yield return new WaitForSeconds(2f);
		
		rollerLWFs[iSpinner].PlayAnimation((RollerState)(currentState[iSpinner]+10), LWFAnimationClipType.PlayOnce);
	}

	private void Win(int iCoins){
		Singleton<StageController>.instance.DropCoins(iCoins, transform.position);
		AudioController.instance.PlaySound(SoundEnum.stage17SlotWinner, null, 1f);
		
		machLWF.PlayAnimation(SlotState.Win, LWFAnimationClipType.Loop);
		personLWF.PlayAnimation(SlotState.Win, LWFAnimationClipType.Loop);
		
		// After 2.5 to 4.5 s, the win loop gives way to one final pass and then idle.
		Invoke("StopWin", Random.Range(2.5f, 4.5f));
	}
	
	private void StopWin(){
		machLWF.PlayAnimation(SlotState.Win, LWFAnimationClipType.PlayOnce);
		personLWF.PlayAnimation(SlotState.Win, LWFAnimationClipType.PlayOnce);
		
		machLWF.QueueAnimation(SlotState.Idle, LWFAnimationClipType.Loop);
		personLWF.QueueAnimation(SlotState.Idle, LWFAnimationClipType.Loop);
	}
	
	private void LightLoop(){
		topLight.SetActive(!topLight.activeSelf);
	}
}
