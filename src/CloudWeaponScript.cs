/*
 * A cloud that grows into rain and then thunder while the player keeps tapping it, and drifts
 * along x toward the closest boss's head. Update turns tap timing into cloudPower in the range
 * 0..1. UpdateCloud maps that power to size, emission, collider sizes and a CloudMode, and
 * SetCloudMode applies colors, rain and sound only when the mode changes. Outside Normal mode, a
 * damage timer lets OnTriggerStay hit a body part once per interval, adding a half-strength shock
 * after each thunder strike.
 */
using UnityEngine;
using System.Collections.Generic;

public enum CloudMode
{
	Normal = 0,
	Rain = 1,
	Thunder = 2
}

public class CloudWeaponScript : WeaponScript
{
	public ParticleSystem cloudPS;
	public ParticleSystem rainPS;
	public ParticleSystem thunderPS;
	public TouchableObject touchableObject;
	
	public AudioSource rainSound;
	public AudioSource thunderSound;
	
	//EASTER EGG
	[Header("Easter Egg")] 
	public ParticleSystem rainbowPS;
	
	public float cloudXMoveSpeed = 0.65f;
	public float maxTouchInterval = 0.5f;
	
	[Header("Cloud State Threshold (0-1)")]
	public float cloudPowerRainThreshold = 0.4f;
	public float cloudPowerThunderThreshold = 0.8f;
	
	[Header("Cloud Color")]
	public Color normalCloudColor = new Color(1f, 1f, 1f, 0.8f);
	public Color rainCloudColor = new Color(0.67f, 0.67f, 0.67f, 0.85f);
	public Color thunderCloudColor = new Color(0.45f, 0.45f, 0.45f, 0.9f);
	
	[Header("Cloud Size and Density")]
	public Vector3 minCloudScale = Vector3.one;
	public float minEmissionRate = 10f;
	public Vector3 maxCloudScale = new Vector3(4f, 2.5f, 1f);
	public float maxEmissionRate = 45f;
	public float cloudPowerGrowSpeed = 0.3f;
	
	[Header("Thunder Timer")]
	public float thunderCooldownMin = 0.5f;
	public float thunderCooldownMax = 3f;
	
	[Header("Auto Destroy Timer")]
	public float timeAfterInactiveToDestroy = 10f;
	
	private readonly Vector3 emissionBoxSize = new Vector3(1.5f, 0.5f, 1f);
	private readonly float CloudY = 3f;
	
	private BoxCollider cloudCollider;
	private BoxCollider damageCollider;
	
	private Vector3 cloudColliderSizeDiff;
	private Vector3 scaleDiff;
	private float emissionRateDiff;
	
	private BossScript boss;
	
	private float lastTouchTimer;
	private float cloudPower;
	private float thunderTimer;
	private float destroyTimer;
	
	//EASTER EGG
	private float lightBulbTimer = -1f;
	private float lightBulbTotalTime = 3f;
	
	private CloudMode currentCloudMode;
	
	private bool doThunderDamage;
	private readonly float damageInterval = 1f;
	private float damageTimer;
	
	private Dictionary<Collider, BodyPart> bossColliderPartMap = new Dictionary<Collider, BodyPart>();
	
	protected override void Awake() {
		base.Awake();
		touchableObject.touchEventDelegate += TouchAction;
		cloudCollider = cloudPS.gameObject.GetComponent<BoxCollider>();
		damageCollider = gameObject.GetComponent<BoxCollider>();
		// The margin between the cloud collider and the emission box. UpdateCloud keeps this
		// margin fixed in world units as the cloud scales.
		cloudColliderSizeDiff = cloudCollider.size - emissionBoxSize;
		scaleDiff = maxCloudScale - minCloudScale;
		emissionRateDiff = maxEmissionRate - minEmissionRate;
		// Starting at the limit means the cloud does not count as recently tapped until the first
		// tap ends.
		lastTouchTimer = maxTouchInterval;
		cloudPower = 0f;
		currentCloudMode = CloudMode.Normal;
		damageTimer = damageInterval;
		destroyTimer = timeAfterInactiveToDestroy;
	}
	
	private void Start() {
		boss = BossController.instance.GetClosestBoss(transform.position);
	}
	
	protected override void Update() {
		base.Update();
		
		lastTouchTimer += Time.deltaTime;
		// Power rises while the last tap ended within maxTouchInterval and falls otherwise. With
		// the defaults, about 1.33 s of steady tapping at 0.3 per second reaches the 0.4 rain
		// threshold.
		float powerChange = (lastTouchTimer <= maxTouchInterval ? cloudPowerGrowSpeed : -cloudPowerGrowSpeed) * Time.deltaTime;
		cloudPower += powerChange;
		cloudPower = Mathf.Clamp(cloudPower, 0f, 1f);

		// Any power keeps the cloud alive. Once power has fallen to 0, the cloud is destroyed
		// after timeAfterInactiveToDestroy more seconds.
		if (cloudPower > 0f)
        {
            destroyTimer = timeAfterInactiveToDestroy;
        }
		destroyTimer -= Time.deltaTime;
		if (destroyTimer < 0f) {
			DestroyWeapon();
		}

		UpdateCloud();
		
		//UPDATE COOLDOWN TIMERS
		if (currentCloudMode == CloudMode.Thunder)
		{
			thunderTimer -= Time.deltaTime;
			if (thunderTimer <= 0f)
			{
				thunderTimer = Random.Range(thunderCooldownMin, thunderCooldownMax);
				Thunder();
			}
		}
		if (currentCloudMode != CloudMode.Normal)
		{
			// The timer only counts down outside Normal mode, and SetCloudMode resets it on the
			// switch back to Normal, so the first hit comes a full interval after rain starts.
			if (damageTimer > 0)
			{
				damageTimer -= Time.deltaTime;
			}
		}
		
		//MOVE TOWARDS BOSS
		if (boss == null)
		{
			boss = BossController.instance.GetClosestBoss(transform.position);
		}
		if (boss != null)
		{
			float direction = 0f;
			Vector3 bossPos = boss.head.transform.position;
			if (bossPos.x > transform.position.x) {
				direction = 1f;
			} else if (bossPos.x < transform.position.x) {
				direction = -1f;
			}
			// Moves at constant speed toward the head's x and stops when the two are equal. Only x
			// is changed here.
			transform.Translate(cloudXMoveSpeed * Time.deltaTime * direction, 0f, 0f);
		}
	}

	public override void InitWeapon(int weaponLevel)
	{
		base.InitWeapon(weaponLevel);

		Vector3 pos = transform.position;
		pos.y = CloudY;
		transform.position = pos;
		
		lastTouchTimer = maxTouchInterval;
		cloudPower = 0f;
		UpdateCloud();
	}
	
	private void TouchAction(int touchIndex, TouchType touchType, Vector3 position)
	{
		switch (touchType)
		{
			case TouchType.Ended:
				lastTouchTimer = 0f;
				break;
		}
	}
	
	private Vector3 damageAreaSize = new Vector3(2.2f, 10f, 1f);

	private void UpdateCloud()
	{
		Vector3 scale = minCloudScale + scaleDiff * cloudPower;
		float emissionRate = minEmissionRate + emissionRateDiff * cloudPower;
		
		cloudPS.transform.localScale = scale;
		cloudPS.emissionRate = emissionRate;
		// Dividing by scale makes the world size emissionBoxSize·scale + margin. At power 0, with
		// scale one, this equals the original collider size, and the margin never grows with the
		// cloud.
		cloudCollider.size = Utils.DivideBy(Vector3.Scale(emissionBoxSize, scale) + cloudColliderSizeDiff, scale);
		
		// The damage area matches the cloud collider's world width and keeps a fixed height of 10.
		damageAreaSize.x = cloudCollider.size.x * scale.x;
		damageCollider.size = damageAreaSize;
		
		if (cloudPower < cloudPowerRainThreshold)
		{
			SetCloudMode(CloudMode.Normal);
		}
		else if (cloudPower < cloudPowerThunderThreshold)
		{
			SetCloudMode(CloudMode.Rain);
		}
		else
		{
			SetCloudMode(CloudMode.Thunder);
		}
	}

	private void SetCloudMode(CloudMode mode)
	{
		if (currentCloudMode != mode)
		{
			currentCloudMode = mode;
			switch (mode)
			{
				case CloudMode.Normal:
					cloudPS.startColor = normalCloudColor;
					rainPS.enableEmission = false;
					damageTimer = damageInterval;
					rainSound.Stop();
					break;
				case CloudMode.Rain:
					cloudPS.startColor = rainCloudColor;
					rainPS.enableEmission = true;
					rainSound.Play();
					break;
				default:
					cloudPS.startColor = thunderCloudColor;
					rainPS.enableEmission = true;
					rainSound.Play();
					break;
			}
		}
	}
	
	private void Thunder()
	{
		// Random.Range with ints excludes the maximum, so this emits 1 to 3 bolts. doThunderDamage
		// stays set until the next damage tick uses it.
		thunderPS.Emit(Random.Range(1, 4));
		doThunderDamage = true;
		thunderSound.Play();
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		var bulb = collider.gameObject.GetComponentInParent<LightbulbWeaponScript>();
		// The easter-egg timer starts only while the rainbow is hidden; a value of -1 means idle.
		if (bulb != null && bulb.isPoweredUp && !rainbowPS.gameObject.activeSelf)
		{
			lightBulbTimer = 0f;
		}
	}
	
	private void OnTriggerStay(Collider collider)
	{
		if (damageTimer <= 0 && collider.gameObject.tag == GameConstants.TAG_BODY_PART){
			
			BodyPart bodyPart;
			// The BodyPart for each collider is cached, so repeated stays skip GetComponent.
			if (!bossColliderPartMap.TryGetValue(collider, out bodyPart)) {
				BodyPart foundBodyPart = collider.gameObject.GetComponent<BodyPart>();
				bossColliderPartMap[collider] = foundBodyPart;
				bodyPart = foundBodyPart;
			}
			
			damageTimer = damageInterval;
			bodyPart.bossScript.AttackBoss(damage[weaponLevel], coinsPerHit[weaponLevel], woundID, weaponID, bodyPart, BossActionStateID.Ouch);
			if (doThunderDamage){
				doThunderDamage = false;
				bodyPart.bossScript.AttackBoss(damage[weaponLevel]/2, coinsPerHit[weaponLevel]/2, WoundID.Burn, weaponID, bodyPart, BossActionStateID.Electrocute);
			}
		}
		else if (lightBulbTimer >= 0)
		{
			var bulb = collider.gameObject.GetComponentInParent<LightbulbWeaponScript>();
			if (bulb != null && bulb.isPoweredUp)
			{
				lightBulbTimer += Time.deltaTime;
				if (lightBulbTimer >= lightBulbTotalTime)
				{
					lightBulbTimer = -1f;
					Vector3 pos = rainbowPS.gameObject.transform.position;
					pos.x = 0f;
					rainbowPS.gameObject.transform.position = pos;
					rainbowPS.gameObject.SetActive(true);
					ObjectiveController.instance.TryAndAddProgress(ObjectiveID.objLightbulbRainbow, 1);
				}
				
			}
		}
	}
	
}
