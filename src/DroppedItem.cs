using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pickup dropped on the stage: coins, diamonds, hearts or a boss trophy. Initialize places it and
/// pops it out; a touch within reach, or its autoCollectTimer running out, sends it flying to its HUD
/// counter, and on arrival what it holds is credited to PlayerModel. If it still has not been
/// collected when forceCollectTimer runs out, it is credited at once. Every waiting item is listed
/// in allDroppedItems, which StageController walks on each touch and CollectAllItemsNow empties.
/// </summary>
public class DroppedItem : MonoBehaviour
{
	public enum ItemType
	{
		Coin,
		Diamond,
		Heart,
		BossTrophy
	}

	/// <summary>
	/// Items that wait to be collected. An item leaves the list when it is credited or destroyed;
	/// entries can be null once their object is gone.
	/// </summary>
	public static List<DroppedItem> allDroppedItems = new List<DroppedItem>();

	/// <summary>
	/// What the prefab holds; coins (DroppedCoin) keep the default.
	/// </summary>
	public ItemType droppedItemType = ItemType.Coin;

	/// <summary>
	/// Seconds before the item flies to its counter by itself, and before it is credited at once.
	/// </summary>
	public float autoCollectTime = 4f;
	public float forceCollectTime = 10f;

	/// <summary>
	/// Compared with the squared distance from the touch, so it is in squared world units.
	/// </summary>
	public float touchCollectRadius = 2f;

	/// <summary>
	/// Seconds the flight to the counter takes.
	/// </summary>
	public float collectFlightTime = 0.5f;

	protected float autoCollectTimer;
	protected float forceCollectTimer;
	protected int containedCount = 1;

	/// <summary>
	/// True from the start of the flight to the counter.
	/// </summary>
	public bool collecting { get; protected set; }

	private Rigidbody _rigidBody;
	protected Rigidbody rigidBody
	{
		get
		{
			if (_rigidBody == null)
			{
				_rigidBody = GetComponent<Rigidbody>();
			}
			return _rigidBody;
		}
	}

	/// <summary>
	/// Range of the pop speed on drop in world units per second: x goes to either side at random,
	/// y is upwards.
	/// </summary>
	protected virtual float minX { get { return 1.5f; } }
	protected virtual float maxX { get { return 4f; } }
	protected virtual float minY { get { return 8f; } }
	protected virtual float maxY { get { return 12f; } }

	/// <summary>
	/// Where the flight ends: the marker under the HUD counter that sits at the counter's place in
	/// the main camera's view, or the counter itself without one. Null (no HUD) skips the flight.
	/// </summary>
	protected virtual Transform itemCounterTransform
	{
		get
		{
			HUD hud = Singleton<HUD>.instance;
			if (hud == null)
			{
				return null;
			}

			Transform counter = null;
			switch (droppedItemType)
			{
			case ItemType.Coin:
				counter = hud.currentGold != null ? hud.currentGold.transform : null;
				break;
			case ItemType.Diamond:
				counter = hud.currentDiamond != null ? hud.currentDiamond.transform : null;
				break;
			case ItemType.Heart:
				counter = hud.heartButton != null ? hud.heartButton.transform : null;
				break;
			case ItemType.BossTrophy:
				counter = hud.bossTrophyIcon != null ? hud.bossTrophyIcon.transform : null;
				break;
			}

			if (counter == null)
			{
				return null;
			}

			Transform marker = counter.Find("MainCameraPosition");
			return marker != null ? marker : counter;
		}
	}

	/// <summary>
	/// Credits every waiting item at once, without flights, and empties the list.
	/// </summary>
	public static void CollectAllItemsNow()
	{
		List<DroppedItem> items = new List<DroppedItem>(allDroppedItems);
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i] != null)
			{
				items[i].CollectNow();
			}
		}
		// Subclasses that override CollectNow do not always leave the list themselves.
		allDroppedItems.RemoveAll(item => item == null || items.Contains(item));
	}

	public virtual void Initialize(Vector3 startingPosition, int containedCount)
	{
		this.containedCount = containedCount;
		autoCollectTimer = autoCollectTime;
		forceCollectTimer = forceCollectTime;
		collecting = false;

		transform.position = new Vector3(startingPosition.x, startingPosition.y, GameConstants.DROPPED_ITEM_Z);

		if (rigidBody != null)
		{
			float popX = Random.Range(minX, maxX);
			if (Random.value < 0.5f)
			{
				popX = -popX;
			}
			rigidBody.isKinematic = false;
			rigidBody.useGravity = true;
			rigidBody.velocity = new Vector3(popX, Random.Range(minY, maxY), 0f);
		}

		if (!allDroppedItems.Contains(this))
		{
			allDroppedItems.Add(this);
		}
	}

	protected virtual void Update()
	{
		if (!allDroppedItems.Contains(this))
		{
			return;
		}

		if (!collecting)
		{
			autoCollectTimer -= Time.deltaTime;
			if (autoCollectTimer <= 0f)
			{
				ItemCollecting();
			}
		}

		forceCollectTimer -= Time.deltaTime;
		if (forceCollectTimer <= 0f)
		{
			CollectNow();
		}
	}

	/// <summary>
	/// A touch within reach of a waiting item starts its flight.
	/// </summary>
	public virtual void ItemTouched(Vector3 touchPosition)
	{
		if (collecting)
		{
			return;
		}

		Vector2 touchVector = transform.position - touchPosition;
		if (touchVector.sqrMagnitude <= touchCollectRadius)
		{
			ItemCollecting();
		}
	}

	/// <summary>
	/// Starts the flight to the counter; the item is credited when it lands.
	/// </summary>
	protected virtual void ItemCollecting()
	{
		collecting = true;
		NotifyHUDCollecting();

		if (rigidBody != null)
		{
			rigidBody.useGravity = false;
			rigidBody.isKinematic = true;
		}

		StartCoroutine(FlyToCounter());
	}

	private IEnumerator FlyToCounter()
	{
		Transform target = itemCounterTransform;
		Vector3 startPosition = transform.position;
		float time = 0f;
		while (target != null && time < collectFlightTime)
		{
			time += Time.deltaTime;
			transform.position = Vector3.Lerp(startPosition, target.position, time / collectFlightTime);
			yield return null;
		}

		// CollectNow may have credited the item during the flight.
		if (allDroppedItems.Contains(this))
		{
			allDroppedItems.Remove(this);
			ItemCollected();
		}
	}

	/// <summary>
	/// Credits a waiting or flying item at once.
	/// </summary>
	protected virtual void CollectNow()
	{
		if (!allDroppedItems.Contains(this))
		{
			return;
		}

		allDroppedItems.Remove(this);
		StopAllCoroutines();
		ItemCollected();
	}

	/// <summary>
	/// Credits what the item holds and removes it. A boss trophy holds nothing to credit: the boss
	/// battle adds the trophy before dropping it, and the item only plays the HUD count-up.
	/// </summary>
	protected virtual void ItemCollected()
	{
		// An item credited without a flight still gets the HUD's collecting call, so the HUD's
		// counts stay balanced.
		if (!collecting)
		{
			collecting = true;
			NotifyHUDCollecting();
		}

		HUD hud = Singleton<HUD>.instance;
		switch (droppedItemType)
		{
		case ItemType.Coin:
			Singleton<PlayerModel>.instance.AddGold(containedCount);
			if (hud != null)
			{
				hud.PulseCoinIcon();
			}
			break;
		case ItemType.Diamond:
			Singleton<PlayerModel>.instance.AddDiamond(containedCount);
			if (hud != null)
			{
				hud.CollectedDiamond();
			}
			break;
		case ItemType.Heart:
			Singleton<PlayerModel>.instance.AddHeart(containedCount);
			if (hud != null)
			{
				hud.CollectedHeart();
			}
			break;
		case ItemType.BossTrophy:
			if (hud != null)
			{
				hud.PlayBossTrophyCollectAnimation();
			}
			break;
		}

		Destroy(gameObject);
	}

	private void NotifyHUDCollecting()
	{
		HUD hud = Singleton<HUD>.instance;
		if (hud == null)
		{
			return;
		}

		switch (droppedItemType)
		{
		case ItemType.Diamond:
			hud.CollectingDiamond();
			break;
		case ItemType.Heart:
			hud.CollectingHeart();
			break;
		case ItemType.BossTrophy:
			hud.PrimeBossTrophyCollectAnimation();
			break;
		}
	}

	protected virtual void OnDestroy()
	{
		allDroppedItems.Remove(this);
	}
}
