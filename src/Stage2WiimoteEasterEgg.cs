/*
 * Counts hits from a Wiimote weapon on a screen trigger. Each of the first four hits plays a sound
 * and a particle burst and starts a 1-second cooldown. The fifth shows a crack for 20 seconds,
 * plays a crack sound and reports objective progress, then the count restarts.
 */
using UnityEngine;
public class Stage2WiimoteEasterEgg: MonoBehaviour
{
	public GameObject screenCrack;
	public AudioClip[] screenHitSound;
	public AudioClip[] screenCrackSound;
	public GameObject screenHitPS;

	private float hitCoolDownTimer;
	private float hitCoolDownTime = 1.0f;
	private float resetTimer;
	private float resetTime = 20.0f;
	
	private int hitsRequired = 5;
	private int currentHits;
	
	void Awake()
	{
		screenCrack.SetActive(false);
	}
	
	void Update()
	{	
		if (resetTimer > 0.0f)
		{
			resetTimer -= Time.deltaTime;
			if (resetTimer <= 0.0f)
			{
				screenCrack.SetActive(false);
			}
		}
		
		if(hitCoolDownTimer > 0f){
			hitCoolDownTimer -=Time.deltaTime;
		}
		
	}
	
	/// <summary>
	/// No hits register during the cooldown or while the crack is shown.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(hitCoolDownTimer <= 0.0f && resetTimer <= 0.0f)
		{
			WiimoteWeaponScript currentWeapon = other.gameObject.GetComponentInParent<WiimoteWeaponScript>();
			if (currentWeapon != null)
			{
				AddHit(other.gameObject);
			}
		}
	}
	
	private void AddHit(GameObject colliderGO){
		currentHits++;
		if(currentHits >= hitsRequired)
		{
			currentHits = 0;
			resetTimer = resetTime;
			screenCrack.SetActive(true);
			AudioController.instance.PlaySound(screenCrackSound, null);
			Singleton<ObjectiveController>.instance.TryAndAddProgress(ObjectiveID.objWiiTVCrack);
		}
		else
		{
			hitCoolDownTimer = hitCoolDownTime;
			AudioController.instance.PlaySound(screenHitSound, null);
			Singleton<StageController>.instance.CreateManagedPS(screenHitPS, gameObject.transform.position, Quaternion.identity);
		}
	}
}
