/*
 * Flies a bat from its perch to flySpot, loops around it and flies back. PlayFlyCycle runs the
 * whole sequence as a coroutine: StartFlap shows the wings and starts Flap, and the bat moves to
 * flySpot. Setting isFlying then lets Update add sine offsets to flySpot's position for
 * flyAroundTime. Before each flight PlayFlyCycle resets the phase and direction fields that Update
 * uses, and at the end it returns the bat to the local position saved in Start and calls StopFlap.
 */
using UnityEngine;
using System.Collections;

public class BatScript : MonoBehaviour 
{
	public GameObject wingJointRight;
	public GameObject wingJointLeft;	
	
	public Transform flySpot;
	
	public float sinAmpY;
	public float sinTimeY;
	private float currentSinPosY = 0.0f;
	
	public float sinAmpX;
	public float sinTimeX;
	private float currentSinPosX = 0.0f;
	
	private Vector3 origin;
	private bool goingRight = true;
	private bool isFlying = false;
	
	private float wingAngle = 30.0f;
	private float wingTime = 0.2f;
	
	private Vector3 flyAngleRight = new Vector3(0,0,-20);
	private Vector3 flyAngleLeft = new Vector3(0,0,20);
	
	/// <summary>
	/// Either 1 or -1, chosen per flight, to mirror that axis's sine.
	/// </summary>
	private int negSinX = 1;
	private int negSinY = 1;
	
	public float flyToPointTime = 2.0f;
	public float flyAroundTime = 6.0f;
	
	private Transform theTran;
	
	private TouchableObject toucher;

	private void Start()
	{	
		toucher = GetComponent<TouchableObject>();
		if (toucher)
		{
			toucher.touchEventDelegate += Touched;
		}
		
		theTran = transform;
		
		origin = theTran.localPosition;
	}
	
	private void Update()
	{
		if(isFlying)
		{
			Vector3 pos = flySpot.position;
			 
			float diff = Time.deltaTime;
			// The phase runs from 0 to 1 per period: with sinTimeX 2 and a 0.5 s frame it advances
			// 0.25.
			currentSinPosX += (diff/sinTimeX);
			
			if(currentSinPosX > 1)
			{
				currentSinPosX -= 1.0f;
			}
			
			float delta = negSinX*Mathf.Sin(Mathf.Deg2Rad*(currentSinPosX*360.0f));
			
			pos.x += sinAmpX*delta;
		
			currentSinPosY += (diff/sinTimeY);
			
			if(currentSinPosY > 1)
			{
				currentSinPosY -= 1.0f;
			}
			
			delta = negSinY*Mathf.Sin(Mathf.Deg2Rad*(currentSinPosY*360.0f));
			
			pos.y += sinAmpY*delta;
			
			theTran.position = pos;
			
			bool matchRotation = false;
			
			// With negSinX 1 the X offset rises while the phase is below 0.25 or above 0.75, so
			// the bat moves right there and left in between; negSinX -1 swaps the two ranges. The
			// tilt is only retargeted when the direction changes.
			if(negSinX == 1)
			{
				if(goingRight)
				{
					if(currentSinPosX > 0.25f && currentSinPosX < 0.75f)
					{
						goingRight = false;
						matchRotation = true;
					}
				}
				else
				{
					if(currentSinPosX < 0.25f || currentSinPosX > 0.75f)
					{
						goingRight = true;
						matchRotation = true;
					}
				}
			}
			else
			{
				if(goingRight)
				{
					if(currentSinPosX < 0.25f || currentSinPosX > 0.75f)
					{
						goingRight = false;
						matchRotation = true;
					}
				}
				else
				{
					if(currentSinPosX > 0.25f && currentSinPosX < 0.75f)
					{
						goingRight = true;
						matchRotation = true;
					}	
				}
			}
			
			if(matchRotation)
			{
				if(goingRight)
				{
					Utils.RotateTo(gameObject, flyAngleRight, 0.3f);
				}
				else
				{
					Utils.RotateTo(gameObject, flyAngleLeft, 0.3f);
				}
			}
		}
	}
	
	private void Destroy()
	{
		CancelInvoke("PlayFlyCycle");
		if (toucher)
		{
			toucher.touchEventDelegate -= Touched;
		}
	}
	
	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition) 
	{
		if (iTouchType == TouchType.Began)
		{
			Debug.LogError ("Hello");
		}
	}
	
	private void StartFlap()
	{
		Utils.ChangeSprite(gameObject, "Stage7BatBase");
		wingJointRight.SetActive(true);
		wingJointLeft.SetActive(true);
		wingJointLeft.transform.rotation = Quaternion.identity;
		wingJointRight.transform.rotation = Quaternion.identity;
		
		Vector3 eulerAngle = new Vector3(0,0,wingAngle);
		// A half swing comes first, +wingAngle on the left and -wingAngle on the right over half
		// of wingTime, so Flap's full swings of 2*wingAngle move between the two ends; with 30
		// that is +30, then -60, ending at -30.
		Utils.RotateBy(wingJointLeft, eulerAngle, wingTime/2.0f);
		Utils.RotateBy(wingJointRight, -1.0f*eulerAngle, wingTime/2.0f); 
		
		StartCoroutine("Flap");
	}
	
	private IEnumerator Flap()
	{
		yield return new WaitForSeconds(wingTime/2.0f);
		
		bool goingUp = true;
		while(true)
		{
			// The first swing is -2*wingAngle on the left and +2*wingAngle on the right, and the
			// sign flips every wingTime.
			Vector3 eulerAngle = new Vector3(0,0,(wingAngle*2.0f));
			if(goingUp)
			{
				eulerAngle *= -1.0f;
			}
			Utils.RotateBy(wingJointLeft, eulerAngle, wingTime);
			Utils.RotateBy(wingJointRight, -1.0f*eulerAngle, wingTime);
			goingUp = !goingUp;
			
			yield return new WaitForSeconds(wingTime);
		}
	}
	
	private void StopFlap()
	{
		StopCoroutine ("Flap");
		wingJointLeft.transform.rotation = Quaternion.identity;
		wingJointRight.transform.rotation = Quaternion.identity;
		wingJointRight.SetActive(false);
		wingJointLeft.SetActive(false);
		Utils.ChangeSprite(gameObject, "Stage7BatHang");
		
		Utils.RotateTo(gameObject, Quaternion.identity.eulerAngles, 0.1f);
	}
	
	public IEnumerator PlayFlyCycle()
	{
		// Phase 0 with goingRight true matches negSinX 1; if negSinX becomes -1, the first Update
		// sees goingRight with the phase below 0.25 and turns the bat left.
		currentSinPosX = 0.0f;
		currentSinPosY = 0.0f;
		goingRight = true;
		
		StartFlap();
		Utils.MoveTo(gameObject, flySpot.localPosition, flyToPointTime);
		Utils.RotateTo(gameObject, flyAngleRight, 0.5f);
		yield return new WaitForSeconds(flyToPointTime);
		
		negSinX = 1;
		negSinY = 1;
		
		if(Random.value > 0.5f)
		{
			negSinX = -1;
		}
		if(Random.value > 0.5f)
		{
			negSinY = -1;
		}
		
		isFlying = true;
		yield return new WaitForSeconds(flyAroundTime);
		
		isFlying = false;
		Utils.MoveTo(gameObject, origin, flyToPointTime);
		Utils.RotateTo(gameObject, flyAngleLeft, 0.5f);
		yield return new WaitForSeconds(flyToPointTime);
		
		StopFlap();
	}
}
