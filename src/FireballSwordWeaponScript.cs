/*
 * Runs a sword carrying a column of spinning fireballs that burn away as it hits. Each damage call
 * counts down hitsPerBall. When that count runs out, the last active ball is hidden and the box
 * collider shrinks to cover the remaining balls. Once every ball is gone, ResetSword runs after
 * three seconds. It re-enables the balls one by one and restores the counts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//------------------------------------------------------------------------
public class FireballSwordWeaponScript : MeleeWeaponScript
{

	public GameObject[] fireballs;
	
	public int hitsPerBall = 4;
	
	private int totalBalls;
	private int currentBalls;
	private int hitsLeft;
	
	public AudioClip sizzleSound;

	private readonly float fireballWidth = 0.7f;
	private readonly float fireballHeight = 0.6f;
	
	private BoxCollider boxCollider;
	
	//------------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();
		boxCollider = GetComponent<BoxCollider>();
	}
	
	//------------------------------------------------------------------------
	private void Start()
	{
		foreach(GameObject fb in fireballs)
		{
			// Each fireball spins a full turn per second, repeating indefinitely.
			LeanTween.rotateAroundLocal(fb, Vector3.forward, 360f, 1f).setLoopClamp();
		}
		
		ResetSword();
	}
	
	//------------------------------------------------------------------------
	protected override void SendBossDamage(BodyPart bodyPart, float coinMultiplier, float damageMultiplier, BossActionStateID actionState)
	{
		base.SendBossDamage(bodyPart, coinMultiplier, damageMultiplier, actionState);
		AudioController.instance.PlayWeaponSound(sizzleSound, transform.position, 1f);
		
		hitsLeft--;
		if(hitsLeft <= 0)
		{
			currentBalls--;
			
			// currentBalls is decremented first, so this hides the highest remaining index, from
			// the end of the array toward index 0.
			fireballs[currentBalls].SetActive(false);
			hitsLeft = hitsPerBall;
			
			
			AdjustFireballCollider();
			
			if(currentBalls == 0)
			{
				// With zero balls the collider is disabled, so no further damage calls arrive
				// before the reset.
				Invoke("ResetSword", 3f);
			}
		}
	}
	
	//--------------------------------------------------------------------------
	private void ResetSword()
	{
		totalBalls = fireballs.Length;
		currentBalls = totalBalls;
		hitsLeft = hitsPerBall;
		
		foreach(GameObject fb in fireballs)
		{
			fb.SetActive(false);
		}
		
		// ResetSword sets the counts and collider size at once, while the balls reappear in order
		// 0.06 seconds apart.
		StartCoroutine("GenerateBalls");
		
		AdjustFireballCollider();
	}
	
	//------------------------------------------------------------------------
	private IEnumerator GenerateBalls()
	{
		int numBalls = fireballs.Length, i;
		for(i = 0; i < numBalls; i++)
		{
			fireballs[i].SetActive(true);
			
			yield return( new WaitForSeconds(0.06f));
		}
	}
	
	//--------------------------------------------------------------------------
	private void AdjustFireballCollider()
	{
		boxCollider.enabled = currentBalls > 0;
		
		// The box is stacked upward from the first ball. With 3 balls, its height is 1.8 and its
		// center is 0.6, spanning -0.3 to 1.5; with 2, the height is 1.2 and the center 0.3. With
		// no balls, the height is zero.
		boxCollider.size = new Vector3(fireballWidth, fireballHeight * currentBalls, 1);
		boxCollider.center = new Vector3(0, boxCollider.size.y / 2 - fireballHeight / 2, 0);
	}
}
