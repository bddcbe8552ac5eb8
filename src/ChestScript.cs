/*
 * Runs a chest that opens after repeated taps. After a delay, its area collider is switched on.
 * Each tap while the lock is not shaking counts a knock and shakes the lock. The knock that
 * reaches totalKnocks switches the area off and opens the chest. Opening plays a sound and
 * bubbles, drops 25 coins, shows the coin objects one after another, then resets the lid and
 * coins. A repeating invoke switches the area back on every timeBetween seconds.
 */
using UnityEngine;
using System.Collections;

public class ChestScript : MonoBehaviour
{
	public int totalKnocks = 5;
	public float timeBetween;
	public GameObject openLid;
	public GameObject closeLid;
	public GameObject[] coins;
	public GameObject lockGO;
	public BoxCollider area;
	public ParticleSystem bubblesOpen;

	private int currentKnock;
	private bool isShaking;
	
	private TouchableObject toucher;

	void Start()
	{
		toucher = GetComponent<TouchableObject>();
		if(toucher)
		{
			toucher.touchEventDelegate += Touched;
		}
		area.enabled = false;
		ResetChest();
		StartCoroutine(DelayStart());
	}

	public IEnumerator DelayStart()
	{
		yield return new WaitForSeconds(timeBetween);
		// The first call runs right after the initial wait. The area therefore comes on at
		// timeBetween seconds and again every timeBetween seconds after that.
		InvokeRepeating("CanOpenChest", 0, timeBetween);
	}
	
	void Destroy()
	{

	}

	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition)
	{
		// isShaking is true for the whole one-second shake, so taps during it are not counted as
		// knocks.
		if(iTouchType == TouchType.Began && !isShaking)
		{
			currentKnock ++;
			// With totalKnocks 5, taps 1 to 4 shake the lock and tap 5 opens the chest. The
			// counter goes back to zero so the next opening needs five knocks again.
			if(currentKnock >= totalKnocks)
			{
				area.enabled = false;
				currentKnock = 0;
				StartCoroutine("OpenChestEnum");
			}
			else
			{
				StartCoroutine("ShakeLock");
			}

		}
	}

	public void CanOpenChest()
	{
		area.enabled = true;
	}

	void ResetChest()
	{
		openLid.SetActive(false);
		closeLid.SetActive(true);
		foreach(GameObject go in coins)
		{
			go.SetActive(false);
		}

		// Only coins[0] is left active, and OpenChestEnum takes the coin drop position from it. An
		// empty coins array throws here.
		coins[0].SetActive(true);
	}

	public IEnumerator OpenChestEnum()
	{
		openLid.SetActive(true);
		closeLid.SetActive(false);
		AudioController.instance.PlaySound(SoundEnum.Revive1);
		bubblesOpen.Stop();
		bubblesOpen.Play();

		yield return new WaitForSeconds(0.2f);

		Singleton<StageController>.instance.DropCoins(25, coins[0].transform.position);

		// Each coin object shows for 1.5 s while the previous one is hidden. With three coins this
		// takes 4.5 s before the last one is hidden.
		for(int i = 0; i < coins.Length; i ++)
		{
			if(i > 0)
			{
				coins[i - 1].SetActive(false);
			}
			coins[i].SetActive(true);
			yield return new WaitForSeconds(1.5f);
		}

		coins[coins.Length - 1].SetActive(false);

		yield return new WaitForSeconds(1f);
		ResetChest();
	}


	IEnumerator ShakeLock()
	{
		isShaking = true;

		AudioController.instance.PlaySound(SoundEnum.CasketShake);

		// swing / 2 is integer division, giving 10. The lock turns +10, -20, +20, -20, +20 and -10
		// degrees on z, which sums to zero, so it ends at its starting angle after 1.0 s in total.
		int swing = 20;

		Vector3 origin = lockGO.transform.rotation.eulerAngles;
		Vector3 destination = origin;

		destination.z += swing / 2;
		Utils.Rotate(lockGO, origin, destination, 0.1f);
		yield return new WaitForSeconds(0.1f);
		origin = destination;

		destination.z -= swing;
		Utils.Rotate(lockGO, origin, destination, 0.2f);
		yield return new WaitForSeconds(0.2f);
		origin = destination;

		destination.z += swing;
		Utils.Rotate(lockGO, origin, destination, 0.2f);
		yield return new WaitForSeconds(0.2f);
		origin = destination;

		destination.z -= swing;
		Utils.Rotate(lockGO, origin, destination, 0.2f);
		yield return new WaitForSeconds(0.2f);
		origin = destination;

		destination.z += swing;
		Utils.Rotate(lockGO, origin, destination, 0.2f);
		yield return new WaitForSeconds(0.2f);
		origin = destination;
		
		destination.z -= swing / 2;
		Utils.Rotate(lockGO, origin, destination, 0.1f);
		yield return new WaitForSeconds(0.1f);
		
		isShaking = false;
	}
}
