/*
 * Moves a jellyfish that bobs up and down every frame and drifts across the stage at intervals,
 * shocking the boss on contact. The bob moves a child object and the capsule collider's center
 * together, so the hit area follows the visual. Each crossing starts at x = ±12 on a random side,
 * at a random height, and lasts moveTime seconds. A cooldown blocks repeated shocks. Unlocking
 * cancels the pending start and begins crossings at once.
 */
using UnityEngine;
using System.Collections;

public class JellyFishScript : StageFeatureScript
{
	public float topLine = 7f;
	public float bottomLine;
	public float moveTime = 10;

	public float minTimeBetweenMove;
	public float maxTimeBetweenMove;

	
	public float sinYAmp = 1;
	public float sinYTime = 4;
	public float timeRaito = 0.25f;
	public GameObject child;
	public float shockCoolDown = 3f;  //Time between shock
	
	private Vector3 origin;
	private float currentSinYPos;
	private float currentCoolDown;
	private CapsuleCollider cap;

	void Start()
	{
		cap = GetComponent<CapsuleCollider>();
		origin = transform.position;
		StartCoroutine("DelayStart");
	}

	protected override void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked();
		StartCoroutine(UnlockHelper());
	}

	private IEnumerator UnlockHelper()
	{
		yield return null;
		yield return null;
		StopCoroutine("DelayStart");
		CancelInvoke("MoveAcross");
		// The repeat interval is drawn once for the whole schedule, not once per crossing.
		InvokeRepeating("MoveAcross", 0, Random.Range(minTimeBetweenMove, maxTimeBetweenMove));
	}
	
	private IEnumerator DelayStart()
	{
		yield return new WaitForSeconds(Random.Range(minTimeBetweenMove, maxTimeBetweenMove));
		InvokeRepeating("MoveAcross", 0, Random.Range(minTimeBetweenMove, maxTimeBetweenMove));
	}
	
	void Destroy()
	{
		StopCoroutine("DelayStart");
	}
	
	void Update()
	{
		float time = Time.deltaTime;
		if(currentCoolDown > 0)
		{
			currentCoolDown -= time;
		}
		
		// currentSinYPos is the bob phase, running from 0 to 1 over a nominal sinYTime seconds.
		float currentTimeAmp = time/sinYTime;
		
		// Phases outside 0.25 to 0.75 are where the sine rises from -1 to 1; they advance faster,
		// and the falling half advances slower. With sinYTime 4 and timeRaito 0.25, rising takes 2
		// / 1.25 = 1.6 s and falling takes 2 / 0.75 ≈ 2.67 s.
		if(currentSinYPos < 0.25f || currentSinYPos > 0.75f)
		{
			currentSinYPos += currentTimeAmp * (1 + timeRaito);
		}
		else
		{
			currentSinYPos += currentTimeAmp * (1 - timeRaito);
		}
		
		if(currentSinYPos > 1)
		{
			// Wraps the phase back into the 0 to 1 range after each full cycle.
			currentSinYPos --;
		}
		
		
		// The phase becomes degrees, then radians, using pi/180.
		float temp = Mathf.Sin(0.017453292f * (currentSinYPos*360));
		child.transform.localPosition = new Vector3(0, sinYAmp * temp, 0);

		cap.center = child.transform.localPosition;
	}
	
	private void MoveAcross()
	{
		origin.y = Random.Range(bottomLine, topLine);
		if(Random.value > 0.5f)
		{
			origin.x = -12f;
			transform.position = origin;
			origin.x = 12f;
		}
		else
		{
			origin.x = 12f;
			transform.position = origin;
			origin.x = -12f;
		}
		
		Utils.MoveTo(gameObject, origin, moveTime);
	}

	void OnTriggerEnter(Collider iCollider )
	{
		if(currentCoolDown <= 0 && iCollider.tag == GameConstants.TAG_BODY_PART)
		{
			BodyPart bodyPart = iCollider.GetComponent<BodyPart>();
			BossScript boss = iCollider.GetComponentInParent<BossScript>();
			if(bodyPart != null && boss != null)
			{
				// The cooldown is set first, so further contacts within shockCoolDown seconds are
				// ignored.
				currentCoolDown = shockCoolDown;
				AudioController.instance.PlaySound(SoundEnum.soundStage14Jellyfish);
				Singleton<StageController>.instance.DropCoins(3, child.transform.position);
                boss.AttackBoss(10, 0, WoundID.NoWound, WeaponID.None, bodyPart, BossActionStateID.Flap);
				boss.PlayShockAction(2);
			}
		}		
	}
}
