using System;
using UnityEngine;

public class TouchSimulator : MonoBehaviour
{
	public static GameObject simulatorPrefab
	{
		get
		{
			// Loaded on first access and cached in the static field.
			if (TouchSimulator._simulatorPrefab == null)
			{
				TouchSimulator._simulatorPrefab = Resources.Load<GameObject>("TouchSimulator");
			}
			return TouchSimulator._simulatorPrefab;
		}
	}

	private void Update()
	{
		this.syncTime += Time.deltaTime;
		// Vector3.Lerp clamps t to [0,1], so movement stops at the target; with a delay of 0.1 and
		// 0.05 elapsed, it sits halfway. Moved is reported every frame, even when standing still.
		base.transform.position = Vector3.Lerp(this.syncStartPosition, this.syncEndPosition, this.syncTime / this.syncDelay);
		this.TouchAction(TouchType.Moved);
	}

	private void OnEnable()
	{
		// Resetting here makes the first Sync after activation measure its delay from activation
		// and start from the current spot.
		this.lastSynchronizationTime = Time.time;
		this.syncEndPosition = base.transform.position;
		this.syncStartPosition = base.transform.position;
	}

	private void OnDisable()
	{
		// Cleared so the next touch has no target unless SetTouchedObject finds one.
		this.touchedObject = null;
	}

	public void Init(int touchID, ProxyWeaponController weaponController)
	{
		this.touchID = touchID;
		this.weaponController = weaponController;
	}

	public void SetTouchedObject(string touchedObjString, string sender)
	{
		if (string.IsNullOrEmpty(touchedObjString))
		{
			return;
		}
		GameObject gameObject = null;
		// Boss parts use "boss/<name>/<part>", where an empty name means the sender's boss, and at
		// least three segments are required for the indexing below. An unknown part or boss leaves
		// no object. Any other string is looked up with GameObject.Find.
		if (touchedObjString.StartsWith("boss"))
		{
			string[] array = touchedObjString.Split(new char[]
			{
				'/'
			});
			string text = array[1];
			if (string.IsNullOrEmpty(text))
			{
				text = sender;
			}
			BossScript boss = Singleton<BossController>.instance.GetBoss(text);
			if (boss != null)
			{
				string text2 = array[2];
				switch (text2)
				{
				case "body":
					gameObject = boss.body.gameObject;
					break;
				case "head":
					gameObject = boss.head.gameObject;
					break;
				case "leftHand":
					gameObject = boss.leftHand.gameObject;
					break;
				case "rightHand":
					gameObject = boss.rightHand.gameObject;
					break;
				case "leftFoot":
					gameObject = boss.leftFoot.gameObject;
					break;
				case "rightFoot":
					gameObject = boss.rightFoot.gameObject;
					break;
				}
			}
		}
		else
		{
			gameObject = GameObject.Find(touchedObjString);
		}
		if (gameObject != null)
		{
			// If nothing was found, the field keeps its current value.
			this.touchedObject = gameObject.GetComponent<TouchableObject>();
		}
	}

	public void Sync(Vector3 newPos)
	{
		this.syncEndPosition = newPos;
		this.syncStartPosition = base.transform.position;
		this.syncTime = 0f;
		// The delay is the time since the last Sync, or since OnEnable for the first move.
		this.syncDelay = Time.time - this.lastSynchronizationTime;
		this.lastSynchronizationTime = Time.time;
	}

	public void TouchAction(TouchType touchType)
	{
		// TouchController is always told first, then the touched object, then the weapon
		// controller, which also receives the touched object even if it is null.
		Singleton<TouchController>.instance.SetProxyTouch(this.touchID, touchType, base.transform.position);
		if (this.touchedObject != null)
		{
			this.touchedObject.TouchAction(this.touchID, touchType, base.transform.position);
		}
		if (this.weaponController != null)
		{
			this.weaponController.TouchAction(this.touchedObject, this.touchID, touchType, base.transform.position);
		}
	}

	private static GameObject _simulatorPrefab;

	private ProxyWeaponController weaponController;

	private int touchID;

	private TouchableObject touchedObject;

	private float lastSynchronizationTime;

	private float syncDelay;

	private float syncTime;

	private Vector3 syncStartPosition = Vector3.zero;

	private Vector3 syncEndPosition = Vector3.zero;
}
