/*
 * Flies a meteor from the origin toward a random point, growing and spinning it on the way. On
 * arrival it hides the sprite, shakes the camera, and spawns an explosion and a screen crack that
 * fades out. The object is destroyed five seconds later.
 */
using UnityEngine;
using System.Collections;

public class MeteorAttackScript : MonoBehaviour {
	
	private enum MeteorState {Start, Exploded, End};
	
	public GameObject explode;
	public tk2dSprite meteorSprite;
	public GameObject ScreenCrack;

	private float meteorTime;
	private float totalTime;
	private float rockScale;
	private float scale;
	private float rockSpin;

	private float destinationX;
	private float destinationY;

	private MeteorState meteorState;
	/// <summary>
	/// Bounds for the random impact point.
	/// </summary>
	private float minDestinationX = -6.75f;
	private float maxDestinationX = 6.75f;
	private float minDestinationY = -1.5f;
	private float maxDestinationY = 0.82f;
	private bool exploded;
	private float posX;
	private float posY;
	
	void Start () {
		
		ScreenCrack.SetActive(false);

		destinationX = Random.Range(minDestinationX,maxDestinationX);
		destinationY = Random.Range(minDestinationY,maxDestinationY);

		// Starts at the origin with zero scale, and position and scale grow from there.
		transform.position = new Vector3(0,0,4.6f);
		transform.localScale = new Vector3(0, 0, 0);

		ResetMeteorValues();
	}

	void Update () {

		if (!exploded) {
			
			// All three values share the cubic ease t = time³ / totalTime. With totalTime 3 they
			// reach their targets after about 1.44 s.
			posX = Mathf.Lerp (0f, destinationX,meteorTime * meteorTime * meteorTime / totalTime);
			posY = Mathf.Lerp (0f, destinationY,meteorTime * meteorTime * meteorTime / totalTime);
			scale = Mathf.Lerp(0f, 1f, meteorTime * meteorTime * meteorTime / totalTime);
					
			meteorTime += Time.deltaTime;
			
			transform.localScale = new Vector3(scale*rockScale, scale*rockScale, 0);
			transform.position = new Vector3(posX, posY, 4.6f);
			
			transform.Rotate(0,0,rockSpin);
			
			// Exact equality holds because Lerp clamps t, so it returns the destination itself
			// once t reaches 1.
			if(posX == destinationX && posY == destinationY){
				
				meteorSprite.color = new Color (meteorSprite.color.r, meteorSprite.color.g, meteorSprite.color.b, 0);
				
				Singleton<MainCameraScript>.instance.shakeCamera(0.5f, 0.03f);
						
				var explosion = (GameObject)Instantiate(explode);
				// The explosion and crack are parented to the meteor, so DestroySoon removes them
				// with it.
				explosion.transform.parent = transform;
				explosion.transform.localPosition = Vector3.zero;
	
				meteorState = MeteorState.Exploded;
				
				ScreenCrack.SetActive(true);
				ScreenCrack.transform.parent = transform;
				StartCoroutine(FadeCrack(ScreenCrack));
				
				Invoke("DestroySoon",5);
				exploded = true;

					
			}
		}
	}
		

	IEnumerator FadeCrack (GameObject gO){
		// The crack stays fully visible for one second, then fades over five.
		yield return new WaitForSeconds(1);			
		Utils.FadeTo(gO, 0, 5);
	}
				
	void DestroySoon(){
		Destroy(gameObject);
	}
		

	void ResetMeteorValues(){
		meteorTime = 0f;
		totalTime = Random.Range(2f,4f);
		
		// Random tilt of 40 to 129 degrees to either side. rockSpin then adds -10 to 9 degrees
		// every frame.
		transform.localRotation = Quaternion.Euler(new Vector3(0,0,Random.Range(40,130) * (Random.Range(0f, 1f) < 0.5f ? 1f : -1f)));

		rockScale = Random.Range(2.8f,3.3f);
		
		rockSpin = Random.Range(-10,10);
	}
}
