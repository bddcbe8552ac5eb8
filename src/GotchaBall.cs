/*
 * A dropped capsule that grants one weapon part. It waits for a touch or its auto-collect timer,
 * flies to the screen centre and opens to show the part. After another touch or five seconds it
 * hands over to the base class's collect flight. ItemCollected then adds the part, pulses the coin
 * icon and destroys the ball. The ballToMiddle and ballOpened flags mark these stages for Update
 * and ItemTouched.
 */
using UnityEngine;

public class GotchaBall : DroppedItem {

	private Transform coinCounterTransform;
	
	public tk2dSprite ballSprite;
	public tk2dSprite partSprite;
	
	private WeaponPartID droppedPart;
	
	private float autoCollectPartTimer;
	private bool ballToMiddle;
	private bool ballOpened;
	private readonly float autoCollectPartTime = 5f;
	
	/// <summary>
	/// Looks up the MainCameraPosition child of the HUD gold counter once and caches it.
	/// </summary>
	protected override Transform itemCounterTransform
	{
		get
		{
			if(coinCounterTransform == null)
			{
				coinCounterTransform = Singleton<HUD>.instance.currentGold.transform.Find("MainCameraPosition");
			}
			return coinCounterTransform;
		}
	}
	
	protected override void Update()
	{
		// Neither timer runs during the flight to the centre, before OpenBall.
		if(!collecting && !ballToMiddle)
		{
			autoCollectTimer -= Time.deltaTime;
			if(autoCollectTimer <=0)
			{
				ItemCollecting();
			}
		}
		else if(ballOpened)
		{
			autoCollectPartTimer -= Time.deltaTime;
			if(autoCollectPartTimer <=0)
			{
				FlyPartToCounter();
			}
		}
	}
	
	public override void Initialize(Vector3 startingPosition, int containedCount)
	{
		// Below the server-set level no part drops, and the ball object is destroyed.
		if(Singleton<PlayerModel>.instance.level < ServerVarsModel.levelBeforePartsDrops)
		{
			Destroy(gameObject);
		}
		base.Initialize(startingPosition, containedCount);
		droppedPart = Singleton<WeaponModel>.instance.GetRandomDroppedWeaponPart();
	}

	public void Initialize(Vector3 startingPosition, int containedCount, WeaponPartID droppedPart)
	{
		if(Singleton<PlayerModel>.instance.level < ServerVarsModel.levelBeforePartsDrops)
		{
			Destroy(gameObject);
		}
		base.Initialize(startingPosition, containedCount);
		this.droppedPart = droppedPart;
	}

	public override void ItemTouched(Vector3 touchPosition)
	{
		if(!ballToMiddle)
		{
			Vector2 touchVector = transform.position - touchPosition;
			// touchCollectRadius is compared with the squared distance.
			if(touchVector.sqrMagnitude <= touchCollectRadius)
			{
				ItemCollecting();
			}
		}
		else if(ballOpened)
		{
			Vector2 touchVector = transform.position - touchPosition;
			if(touchVector.sqrMagnitude <= touchCollectRadius)
			{
				FlyPartToCounter();
			}
		}
	}
	
	protected override void CollectNow()
    {
        ItemCollected();
    }
	
	protected override void ItemCollecting()
	{
		// The part timer starts here, but it only counts down once ballOpened is set.
		autoCollectPartTimer = autoCollectPartTime;
		ballToMiddle = true;
		float time = 1.5f;
		LeanTween.move(gameObject, new Vector3(0,0,-10f), time).setOnComplete(OpenBall); 
		LeanTween.rotate(gameObject, Vector3.zero, time);
		LeanTween.scale(ballSprite.gameObject, Vector3.one, time);
		// A trigger collider and a kinematic body keep physics from moving the ball while the
		// tweens drive it.
		GetComponent<Collider>().isTrigger = true;
		rigidBody.useGravity = false;
		rigidBody.isKinematic = true;
	}
	
	private void OpenBall()
	{
		ballSprite.SetSprite("gotchaBallOpen");
		
		partSprite.gameObject.SetActive(true);
		partSprite.SetSprite("weaponPart" + droppedPart);
		
		ballOpened = true;
	}
	
	private void FlyPartToCounter()
	{
		ballOpened = false;
		// Clearing ballOpened stops Update and touches from calling this a second time.
		rigidBody.isKinematic = false;
		ballSprite.gameObject.SetActive(false);
		base.ItemCollecting();
	}
	
	protected override void ItemCollected()
    {
		Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset(droppedPart, 1);
		Singleton<HUD>.instance.PulseCoinIcon();
        Destroy(gameObject);
    }
}
