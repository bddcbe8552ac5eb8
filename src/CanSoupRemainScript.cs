/*
 * A leftover soup piece that either vanishes after destroyTime or, with chance eatSoupChance, is
 * eaten after gotEatenTime by the boss above it in the hierarchy. Eating plays a chew expression
 * and raises a counter that all remains share through a static field. On the fifth eat the counter
 * resets, the sprite hides and a coroutine makes the boss fart a few times, pushing its body
 * upward, before the object destroys itself.
 */
using UnityEngine;
using System.Collections;

public class CanSoupRemainScript : MonoBehaviour
{
	private static readonly int eatCountToFart = 5;

	public GameObject sprite;
	public GameObject fartPSPrefab;
	public float eatSoupChance = 0.3f;
	public float destroyTime = 3;
	public float gotEatenTime = 2;
	public int fartsMin = 3;
	public int fartsMax = 4;
	public float fartWaitTimeMin = 0.5f;
	public float fartWaitTimeMax = 1.5f;
	public float fartForce = 20f;

	private BossScript boss;
	private bool eatSoup;
	/// <summary>
	/// Static, so eats add up across every remain; it goes back to zero only when a fart sequence
	/// starts.
	/// </summary>
	private static int eatCount = 0;

	private void Awake()
	{
		if (Random.value < 0.5f)
		{
			sprite.GetComponent<tk2dSprite>().SetSprite("CanSoupRemain2");
		}
		eatSoup = Random.value <= eatSoupChance;
		if (eatSoup)
		{
			Debug.Log("Will eat soup!");
			Invoke("EatSoup", gotEatenTime);
		}
		else
		{
			Destroy(this.gameObject, destroyTime);
		}
	}

	private void EatSoup()
	{
		BodyPart bodyPart = this.GetComponentInParent<BodyPart>();
		// With no boss found in the parents there is nothing to eat the soup, so the remain just
		// goes away.
		if (bodyPart == null || bodyPart.bossScript == null)
		{
			Destroy(this.gameObject);
			return;
		}
		boss = bodyPart.bossScript;
		boss.PlayExpression(BossExpression.Chew, 0.5f, BossSound.Eating, true);
		eatCount++;
		Debug.Log("EatCount: " + eatCount);
		if (eatCount >= eatCountToFart)
		{
			eatCount = 0;
			StartCoroutine(FartSequence());
			// The object stays alive to run the coroutine; only its sprite hides.
			sprite.SetActive(false);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	private IEnumerator FartSequence()
	{
		// The int overload of Range excludes the upper bound, hence the +1: with 3 and 4 this
		// gives 3 or 4 farts.
		int fartCount = Random.Range(fartsMin, fartsMax + 1);
		yield return new WaitForSeconds(3f);
		for (int i = fartCount; i > 0 ; i--)
		{
			// Stops early once the boss is gone or dead, so Fart never reaches for a missing body.
			if (boss == null || boss.bossDead)
			{
				break;
			}
			Fart();
			yield return new WaitForSeconds(Random.Range(fartWaitTimeMin, fartWaitTimeMax));
		}
		Destroy(this.gameObject);
	}

	private void Fart()
	{
		Vector3 fartPos = boss.body.transform.position;
		fartPos.z = -1;
		fartPos.y -= 0.3f;
		Instantiate(fartPSPrefab, fartPos, Quaternion.identity);
		boss.PlayExpression(BossExpression.Surprised, fartWaitTimeMin, BossSound.Fart4);
		boss.body.AddForce(Vector3.up * fartForce, ForceMode.VelocityChange);
	}
}
