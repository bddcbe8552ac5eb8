/*
 * Holds a wheel cart at identity world rotation every frame while slow. GoFast snaps it to a fixed
 * local tilt of cartRotation + 180 degrees, which it keeps, turning with the wheel, until GoSlow.
 */
using UnityEngine;

public class Stage20FerrisWheelCart : MonoBehaviour {
	public float cartRotation;
	
	Quaternion defaultRotation;
	Quaternion fastRotation;
	public bool isGoingFast =  true;
	
	// Use this for initialization
	void Start () {
		this.defaultRotation = Quaternion.identity;
		this.fastRotation = Quaternion.Euler(0, 0, this.cartRotation+180);
		GoSlow();
	}
	
	// Update is called once per frame
	void Update () {
		if (!isGoingFast) {
			this.transform.rotation = this.defaultRotation;
		}
	}
	
	public void GoFast() {
		this.isGoingFast = true;
		this.transform.localRotation = this.fastRotation;
	}
	
	public void GoSlow() {
		this.isGoingFast = false; 
	}
}
