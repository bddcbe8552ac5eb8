/*
 * Plays a hit ripple on the shield sphere: ShowShieldAttack, called by touches or other scripts,
 * tilts the sphere toward the hit, and Update then slides the texture and fades alpha each frame.
 * The touch handler is subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;

public class SheildSphereScript : MonoBehaviour
{
	bool isActive;
	float texOffset;
	float alphaOffset;
	public GameObject destroyPs;
	public GameObject SphereShatter;
	public float alphaDecay = 0.03f;
	float framesLengeth = 20;
	float hitRadius = 2.7f;

	// Use this for initialization
	void Start ()
	{
		isActive = false;

		Singleton<TouchController>.instance.touchEvent += new TouchEventDelegate(OnSheildHit);
	}

	void OnDestroy(){
		Singleton<TouchController>.instance.touchEvent -= new TouchEventDelegate(OnSheildHit);
	}

	void Update ()
	{
		if(isActive){
			// The offset falls from 0.4 by 0.8/20 = 0.04 per frame, so the ripple lasts about 20
			// frames while alpha drops 0.03 each frame.
			if(texOffset > -0.4){
				GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2( 0, texOffset));
				GetComponent<Renderer>().material.SetFloat("_Alpha", alphaOffset);

				texOffset -= (0.4f*2)/framesLengeth;
				alphaOffset -= alphaDecay;
			} else{
				GetComponent<Renderer>().material.SetFloat("_Alpha", 0);
				isActive = false;
			}
		}
	}

	public void TriggerExplosion(){
		Instantiate(SphereShatter, transform.position, Quaternion.identity);
	}

	public void ShowShieldAttack(Vector3 position){
		float dist = Vector3.Distance(new Vector3(transform.position.x, transform.position.y, 0), new Vector3(position.x, position.y, 0));

		float stepFactor = 50;
		float yFactor = transform.position.x - position.x;
		float xFactor = transform.position.y - position.y;

		float modX = 90;

		// A hit 0.1 right of centre gives yFactor -0.1, so a y rotation of -5 degrees; a hit 0.1
		// above gives an x rotation of 95.
		transform.localEulerAngles = new Vector3(modX + -(xFactor * stepFactor), yFactor*stepFactor, 0);
		texOffset = 0.4f;
		alphaOffset = 1f;

		isActive = true;
	}

	private void OnSheildHit(int touchIndex, TouchType touchType, Vector3 position){
		float touchdist = Vector3.Distance(new Vector3(transform.position.x, transform.position.y, 0), new Vector3(position.x, position.y, 0));

		// Only new touches within 2.7 units in XY count, and not while a ripple is playing.
		if(touchType == TouchType.Began && touchdist < hitRadius && !isActive){
			ShowShieldAttack(position);
		}
	}
}
