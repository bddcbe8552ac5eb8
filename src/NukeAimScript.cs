/*
 * A charge-up reticle that follows the boss head while aiming. timer rises toward launchDuration
 * while aiming and falls back toward zero otherwise. The fraction timer/launchDuration drives
 * three things: how far the three aim markers have moved toward their end points, how many counter
 * sprites are lit, and (through isAiming) which way the circles spin. The sprites fade in toward
 * 0.9 alpha while aiming and out to 0 otherwise. Callers compare timer with launchDuration to tell
 * when the charge is full.
 */
using UnityEngine;
using System.Collections;

public class NukeAimScript : MonoBehaviour {

	/// <summary>
	/// Seconds charged. It can overshoot launchDuration, or dip below zero, by one frame's delta
	/// before the next frame clamps it.
	/// </summary>
	public float 	timer;
	public bool 	isAiming = false;
	public float 	launchDuration = 7.0f;

	private Transform headTransform;

	private Transform theTransform;
	public Transform circle1;
	public Transform circle2;
	public Transform circle3;
	public Transform aim1;
	public Transform aim2;
	public Transform aim3;
	private Vector3 aim1BeginPos;
	public tk2dSprite[] allCounters;
	
	private float circle1RotateSpeed = -50.0f;
	private float circle2RotateSpeed = 50.0f;
	private float circle3RotateSpeed = -50.0f;

	private Vector3 aim1EndPos = new Vector3(0, 1.05f, 0);
	private Vector3 aim2BeginPos;
	private Vector3 aim2EndPos = new Vector3(-0.95f, -0.53f, 0);
	private Vector3 aim3BeginPos;
	private Vector3 aim3EndPos = new Vector3(0.95f, -0.53f, 0);

	private float aimDistance = 1.6f;
	private Color no_alpha = new Color (1, 1, 1, 0);

	public tk2dSprite[] allSprites;
	
	void Start () {
		theTransform = transform;
		
		aim1BeginPos = aim1.transform.localPosition;
		aim2BeginPos = aim2.transform.localPosition;
		aim3BeginPos = aim3.transform.localPosition;

		// Every listed sprite starts fully transparent, so the reticle only appears once aiming
		// begins.
		for (int i=0; i<allSprites.Length; i++) {
			if(allSprites[i] == null) continue;
			Color oColor = allSprites[i].color;
			oColor.a = 0;
			allSprites[i].color = oColor;
		}
	}
	
	void Update () {
		FollowHeadTransform ();

		if (isAiming) {
			if(timer >= launchDuration) timer = launchDuration;
			else timer += Time.deltaTime;
		} else {
			if(timer <= 0) timer = 0;
			else timer -= Time.deltaTime;
		}
		
		// The circles spin one way while charging and the opposite way while draining.
		float direction = 1.0f;
		if (!isAiming)
			direction = -1.0f;
		
		circle1.Rotate(new Vector3(0, 0, circle1RotateSpeed*Time.deltaTime*direction));
		circle2.Rotate(new Vector3(0, 0, circle2RotateSpeed*Time.deltaTime*direction));
		circle3.Rotate(new Vector3(0, 0, circle3RotateSpeed*Time.deltaTime*direction));

		// Linear interpolation by charge fraction. For example, at timer 3.5 of 7 each marker is
		// halfway to its end position.
		aim1.localPosition = aim1BeginPos + (aim1EndPos-aim1BeginPos)*timer/launchDuration;
		aim2.localPosition = aim2BeginPos + (aim2EndPos-aim2BeginPos)*timer/launchDuration;
		aim3.localPosition = aim3BeginPos + (aim3EndPos-aim3BeginPos)*timer/launchDuration;
		
		SetOpacity(Time.deltaTime);
	}

	public void StartAiming(Transform iHeadTransform) {
		headTransform = iHeadTransform;
		isAiming = true;
	}

	private void FollowHeadTransform()
	{
		if(headTransform != null)
		{
			Vector3 pos = headTransform.position;
			// z of -1 draws the reticle in front of the boss.
			pos.z = -1;

			theTransform.position = pos;
		}
	}

	public void StopAiming() {
		isAiming = false;
	}


	public void ResetAiming() {
		isAiming = false;
		timer = 0;
	}

	/// <summary>
	/// Only takes effect when started with StartCoroutine.
	/// </summary>
	public IEnumerator StopAimingSoon(float iTime) {
		yield return new WaitForSeconds(iTime);
		StopAiming();
	}

	private void SetOpacity(float iDeltaTime) {
		// 0.5 alpha per second, so a fade from 0 to the 0.9 cap takes 1.8 s.
		float opacityChangeRate = 0.5f;
		opacityChangeRate *= iDeltaTime;

		if (isAiming) {
			for(int i=0; i<allSprites.Length; i++)
			{
				if(allSprites[i] == null) continue;
				Color oColor = allSprites[i].color;
				oColor.a += opacityChangeRate;
				float maxOpacity = 0.9f;
				if (oColor.a > maxOpacity)
					oColor.a = maxOpacity;
				allSprites[i].color = oColor;
			}
		} else {
			for(int i=0; i<allSprites.Length; i++)
			{
				if(allSprites[i] == null) continue;
				Color oColor = allSprites[i].color;
				oColor.a -= opacityChangeRate;
				if (oColor.a < 0)
					oColor.a = 0;
				allSprites[i].color = oColor;
			}
		}

		for(int i=0; i<allCounters.Length; i++)
		{
			if(allCounters[i] == null) continue;
			int num_counters = allCounters.Length;
			// Counter i is lit while i is below fraction × count. With 7 counters and timer 3 of
			// 7, counters 0–2 are lit and 3–6 are hidden. While draining, counters are hidden as
			// the fraction falls but are never re-lit.
			if(i >= timer/launchDuration*num_counters)
			{
				allCounters[i].color = no_alpha;
			}
			else if(isAiming)
			{
				allCounters[i].color = Color.white;
			}
		}
	}
}
