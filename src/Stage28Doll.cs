/*
 * Shakes the doll when a touch on it ends; while it still has its coin, each such touch has an
 * even chance to drop one coin at its position.
 */
using UnityEngine;

public class Stage28Doll : MonoBehaviour
{
	public bool hasCoin = true;
	TouchableObject toucher;
	StageController stage;
	bool isShaking = false;
	/// <summary>
	/// Keep equal to the 1.3-second duration passed to Shake, so new touches are ignored until the
	/// shake finishes.
	/// </summary>
	float shakeTime = 1.3f;
	
	// Use this for initialization
	void Start ()
	{
		toucher = GetComponent<TouchableObject>();
		if(toucher)	
			toucher.touchEventDelegate += Touched;
		
		stage = Singleton<StageController>.instance;
	}
	
	void Destroy() {
		if(toucher) 
			toucher.touchEventDelegate -= Touched;
	}
	
	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition) {
		if (iTouchType == TouchType.Ended && !isShaking) {
			Utils.Shake(gameObject, 3 * Vector3.forward, 15, 1.3f, 0);
			isShaking = true;
			
			if(hasCoin && Random.value > 0.5f) {
				// The coin is cleared before dropping; Stage28RightBelt sets hasCoin again when it
				// reuses the doll.
				hasCoin = false;
				if(stage == null)
					stage = Singleton<StageController>.instance;
				stage.DropCoins(1, transform.position);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isShaking) {
			shakeTime -= Time.deltaTime;
			if(shakeTime <= 0) {
				isShaking = false;
				shakeTime = 1.3f;
			}
		}
	}
}
