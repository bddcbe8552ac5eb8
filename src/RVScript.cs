/*
 * Opens the RV door and shows the character at random intervals, closing the door again five
 * seconds later. Tapping the door while it is open slams it shut early and drops three coins.
 */
using UnityEngine;
using System.Collections;

public class RVScript : MonoBehaviour {
	
	private TouchableObject toucher;
	
	public int rndMinTime;
	public int rndMaxTime;
	
	public GameObject doorOpen;
	public GameObject doorClosed;
	
	public GameObject character;
	
	private bool isDoorClosed;
	
	void Start ()
	{
		isDoorClosed = true;
		
		toucher = GetComponent<TouchableObject>();
		
		if (toucher) {
			toucher.touchEventDelegate += Touched;
		}
		
		StartCoroutine("OpenDoorSoon");
	}
	
	void Destroy () {
		if (toucher) {
			toucher.touchEventDelegate -= Touched;
		}
		
		StopCoroutine("OpenDoorSoon");
	}
	
	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition) {
		if (iTouchType == TouchType.Began && !isDoorClosed) {
			PlayDoorAnim(false, true);
		}
	}
	
	public IEnumerator OpenDoorSoon() {
		while (true) {
			// Random.Range with ints excludes the maximum, so the wait runs from rndMinTime to
			// rndMaxTime - 1 seconds.
			yield return new WaitForSeconds(Random.Range(rndMinTime, rndMaxTime));
			PlayDoorAnim(true);
			yield return new WaitForSeconds(5f);
			// Closes without coins. If the player already slammed the door, this only repeats the
			// closed state.
			PlayDoorAnim(false);
		}
	}
	
	private void PlayDoorAnim(bool iOpening, bool iSlamming = false) {
		if (iOpening) {
			isDoorClosed = false;
			doorOpen.SetActive(true);
			doorClosed.SetActive(false);
			character.SetActive(true);
		} else {
			isDoorClosed = true;
			doorOpen.SetActive(false);
			doorClosed.SetActive(true);
			character.SetActive(false);			
			if (iSlamming) {
				Singleton<StageController>.instance.DropCoins(3, transform.position);
			}
			
		}
	}
}
