/*
 * Shows a random three-digit number that pops out of its parent with a small upward impulse, then
 * fades and snaps back. PopOut detaches the object, shows the text, schedules Fade after 0.5
 * seconds and Init after 1 second. Init reattaches it to its first parent, hides the text and
 * freezes the body. canUse stays false from PopOut until Init runs again.
 */
using UnityEngine;
using System;

public class BLHitTextScript : MonoBehaviour
{
	public bool canUse{ get; private set; }

	public float forceMultiplier = 1.0f;
	
	Transform par;
	Rigidbody rig;
	tk2dTextMesh text;

	
	// Use this for initialization
	void Awake ()
	{
		canUse = true;
		rig = GetComponent<Rigidbody>();
		text = GetComponentInChildren<tk2dTextMesh>();
	}

	public void Init()
	{
		if(par == null)
		{
			// The first Init records the original parent, and later calls reattach to it after
			// PopOut cleared transform.parent.
			par = transform.parent;
		}
		else
		{
			transform.parent = par;
		}
		
		transform.localPosition = Vector3.zero;
		
		if(text)
		{
			Utils.FadeTo(text.gameObject, 0.0f, 0.0f);
		}
		if(rig)
		{
			rig.isKinematic = true;
		}
		
		canUse = true;
	}

	public void PopOut()
	{
		canUse = false;

		if(text)
		{
			// random has to be ints
			int randomNumber = UnityEngine.Random.Range(101, 999);
			// The int overload of Range excludes its maximum, so the value runs from 101 to 998
			// and always has three digits.
			text.text = randomNumber + string.Empty;
			
			if(text)
			{
				Utils.FadeTo(text.gameObject, 1.0f, 0.0f);
			}
			Invoke("Fade", 0.5f);
		}
		if(rig)
		{
			transform.parent = null;
			transform.rotation = Quaternion.identity;
			rig.isKinematic = false;
			
			// x is 0 to 0.2 with a random sign and y is 1, so the push is mostly upward with a
			// slight sideways drift, scaled by forceMultiplier.
			Vector3 force = new Vector3(UnityEngine.Random.value*(0.2f), 1, 0);
			if(UnityEngine.Random.value > 0.5f)
			{
				force.x = force.x * -1;
			}
			rig.AddForce(force * forceMultiplier, ForceMode.Impulse);
		}
		Invoke("Init", 1.0f);
	}
	
	void Fade()
	{
		Utils.FadeTo(text.gameObject, 0.0f, 0.25f);
	}
}
