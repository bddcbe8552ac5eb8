/*
 * Alternates which of two objects is active, switching again after a random wait between
 * minFlipTime and maxFlipTime.
 */
using UnityEngine;

public class AutoGameObjectFlipFlop : MonoBehaviour {
	public float minFlipTime = 0.1f;
	public float maxFlipTime = 0.35f;
	
	public GameObject flipGO;
	public GameObject flopGO;
	
	private float flipTimer = 0;
	private bool flipflop = false;
	
	void Start(){
		flipTimer = Random.Range(minFlipTime, maxFlipTime);
		FlipFlop();
	}
	
	void Update(){
		flipTimer -= Time.deltaTime;
		if(flipTimer<0){
			flipTimer = Random.Range(minFlipTime, maxFlipTime);
			FlipFlop();
		}
	}
	
	void FlipFlop(){
		// The first call, with flipflop false, hides flipGO and shows flopGO.
		flipGO.SetActive(flipflop);
		flopGO.SetActive(!flipflop);
		
		flipflop = !flipflop;
	}
}
