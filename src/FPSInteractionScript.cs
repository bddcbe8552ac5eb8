/*
 * Breakable scene object. Attacks subtract from its hit points, and when these run out it shows
 * its interacted sprite, plays a sound and ignores further attacks. After stayTime seconds it
 * fades the sprite out over healTime, then restores full hit points and can be broken again.
 */
using System.Collections;
using UnityEngine;

public class FPSInteractionScript : MonoBehaviour
{
	public tk2dSprite interactedSprite;

	public AudioClip interactSound;

	public float hp = 25f;

	public float stayTime = 15f;

	public float healTime = 5f;

	private float currentHP;

	private bool isActed;

	private void Start()
	{
		if (interactedSprite != null)
		{
			interactedSprite.gameObject.SetActive(false);
		}
		currentHP = hp;
	}

	public virtual void AttackObject(float attackValue)
	{
		if (!isActed)
		{
			currentHP -= attackValue;
			// currentHP is reset when healing, so a healed object needs its full hp again to
			// break.
			if (currentHP <= 0f)
			{
				// With hp 25, hits of 10 leave 15, then 5, then -5, so the third hit triggers.
				TriggerInteraction();
			}
		}
	}

	public virtual void TriggerInteraction()
	{
		if (!isActed)
		{
			if (interactedSprite != null)
			{
				interactedSprite.gameObject.SetActive(true);
			}
			AudioController.instance.PlaySound(interactSound, base.transform.position, 1f);
			isActed = true;
			Invoke("HealInteraction", stayTime);
		}
	}

	public void HealInteraction()
	{
		StartCoroutine(HealInteractionOverTime());
	}

	private IEnumerator HealInteractionOverTime()
	{
		float timer = healTime;
		Color spriteColor = Color.white;
		if (interactedSprite != null)
		{
			spriteColor = interactedSprite.color;
		}
		// A healTime of zero skips this loop, so the reset happens on the first frame and the
		// division never runs.
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			spriteColor.a = timer / healTime;
			if (interactedSprite != null)
			{
				interactedSprite.color = spriteColor;
			}
			yield return null;
		}
		currentHP = hp;
		isActed = false;
		spriteColor.a = 1f;
		if (interactedSprite != null)
		{
			interactedSprite.color = spriteColor;
			interactedSprite.gameObject.SetActive(false);
		}
	}
}
