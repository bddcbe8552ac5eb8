/*
 * Lets the player knock on a toilet door, but only after a random cooldown. Reaching knockCount
 * knocks opens the door, runs a poop fountain, splatters the screen five times and closes the door
 * again. CanKnock keeps the flag, the door collider and the sign in step, and starts a new
 * cooldown whenever it disables knocking.
 */
using UnityEngine;
using System.Collections;

public class ToiletScript : StageFeatureScript {
	private TouchableObject toucher;	
			
	public int knockCount;
	private int currentKnockCount;
	
	public GameObject knockPS;
	public GameObject door;
	private bool doorClosed;
	
	public GameObject[] poopPrefab;
	public ParticleSystem poopFountain;
	
	private bool canKnock;
	
	public BoxCollider doorCollider;
	public GameObject doorSign;

	public float minTimeBetween;
	public float maxTimeBetween;
	
	private float totalTimeBetween;
	private float currentTimeBetween;
	
	void Start () {
		if (poopFountain) {
			poopFountain.Stop();
		}
	
		doorClosed = true;
	
		// Starting with a cooldown means the first knock is possible only after the random wait,
		// unless the feature unlock enables knocking at once.
		CanKnock(false);
		
		toucher = GetComponent<TouchableObject>();
		
		if (toucher) {
			toucher.touchEventDelegate += Touched;
		}		
	}
	
	void Update() {
		if (!canKnock) {
			currentTimeBetween -= Time.deltaTime;
			// Knocking is re-enabled once the cooldown passes zero. While the door is open,
			// doorClosed still blocks touches.
			if (currentTimeBetween < 0) {
				CanKnock(true);
			}
		}
	}
	
	void Destroy () {
		if (toucher) {
			toucher.touchEventDelegate -= Touched;
		}
		
		StopCoroutine("CloseDoorSoon");
	}
	
	protected override void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked();
		CanKnock(true);
	}
	
	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition) {		
		if (iTouchType == TouchType.Began && canKnock && doorClosed) {			
			currentKnockCount++;
			
			if (knockPS != null) {
				Instantiate(knockPS, iPosition, Quaternion.identity);
			}
			
			// Knocks below the threshold only play a sound, and the count is kept until the toilet
			// sequence finishes.
			if (currentKnockCount >= knockCount) {
				doorClosed = false;
				
				CanKnock(false);
				StartCoroutine("PlayToilet");
			} else {
				AudioController.instance.PlaySound (SoundEnum.Impact8);
			}	
		}
	}
	
	public IEnumerator PlayToilet() {
		yield return new WaitForSeconds(0.25f);
		
		door.SetActive(false);
		
		if (poopFountain) {
			poopFountain.Play(true);
		}

		AudioController.instance.PlaySound (SoundEnum.soundStage4FeatureToilet);
		
		yield return new WaitForSeconds(0.25f);
		
		for (int i = 0; i < 5; i++) {
			int index = Random.Range(0, poopPrefab.Length);
			
			Singleton<MainCameraScript>.instance.AddSplatterOnScreen(poopPrefab[index], 1f, 3.0f, Vector2.zero, 5.0f);
			
			yield return new WaitForSeconds(0.2f);
		}
		
		if (poopFountain) {
			poopFountain.Stop(true);
		}
		
		yield return new WaitForSeconds(1f);
		
		door.SetActive(true);
		
		doorClosed = true;
		
		// Resetting the count here lets knocks start counting again once the door is back.
		currentKnockCount = 0;
	}
	
	public void CanKnock(bool iCanKnock) {
		canKnock = iCanKnock;
		doorCollider.enabled = iCanKnock;
		
		if (iCanKnock) {
			Utils.ChangeSprite(doorSign, "Stage4_ToiletDoorVac");
		} else {
			Utils.ChangeSprite(doorSign, "Stage4_ToiletDoorOcc");
			totalTimeBetween = Random.Range(minTimeBetween, maxTimeBetween);
			currentTimeBetween = totalTimeBetween;
		}
	}
}
