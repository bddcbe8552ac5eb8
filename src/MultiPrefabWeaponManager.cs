/*
 * Spawns weapons by choosing one of several prefabs, either at random (optionally weighted by
 * dropRates) or in round-robin order. It reuses pooled instances kept in one queue per prefab.
 * CreateWeapon first enforces the active-weapon cap, then GetPrefab chooses a prefab. A pooled
 * instance is dequeued, or a new one is instantiated and given a callback that sends it back to
 * its prefab's queue. The weapon is then initialised, customised and registered. OnDestroy
 * destroys whatever is still pooled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MultiPrefabWeaponManager : WeaponManager {

    public GameObject[] weaponPrefabs;
    public float[] dropRates; // Optional
    public bool randomizeOrder = true;
    public int upgradedOnlyIndexStart = 0; // Set to enable weaponPrefabs[upgradedOnlyIndexStart..weaponPrefabs.length - 1] array indexes' only upgraded looks

    protected int currentIndex = 0;
    /// <summary>
    /// One recycle queue per prefab, so a returned instance is only reused for the same prefab.
    /// </summary>
    protected Dictionary<GameObject, Queue<RecycleObject>> allRecycleQueues = new Dictionary<GameObject, Queue<RecycleObject>>(Comparers.GameObjectComparer);

    public override WeaponScript CreateWeapon(Vector3 spawnPos, Quaternion rotation) {
        // A negative cap means unlimited. At the cap, the manager either refuses to create or
        // destroys the oldest active weapon (index 0) to make room.
        if (maximumCount[weaponLevel] >= 0 && allActiveWeapons.Count >= maximumCount[weaponLevel]) {
            if (maxCountPreventsCreation) {
                return null;
            } else {
                if (allActiveWeapons[0] != null) {
                    allActiveWeapons[0].DestroyWeapon();
                }
            }
        }

        GameObject weaponPrefab = GetPrefab();
        GameObject weaponGO = null;

        // A null entry pulled from the queue is dropped, and creation falls through to
        // Instantiate.
        if (weaponPrefab != null && allRecycleQueues.ContainsKey(weaponPrefab) && allRecycleQueues[weaponPrefab].Count > 0) {
            RecycleObject recycleObj = allRecycleQueues[weaponPrefab].Dequeue();
            if (recycleObj != null) {
                weaponGO = recycleObj.Get(spawnPos, rotation);
            }
        }
        if (weaponGO == null && weaponPrefab != null) {
            weaponGO = Instantiate(weaponPrefab, spawnPos, rotation) as GameObject;

            if(weaponGO != null) {

				// Only prefabs carrying a RecycleObject are pooled. The callback captures
				// weaponPrefab so the instance returns to its own queue. Once the manager is
				// destroyed, returned objects are destroyed instead.
				RecycleObject recycleObj = weaponGO.GetComponent<RecycleObject>();
				if (recycleObj != null) {
                    if (!allRecycleQueues.ContainsKey(weaponPrefab)) {
                        allRecycleQueues[weaponPrefab] = new Queue<RecycleObject>();
                    }
					recycleObj.Init((RecycleObject recycledObj) => {
                        if (!isDestroyed && allRecycleQueues[weaponPrefab] != null) {
							allRecycleQueues[weaponPrefab].Enqueue(recycleObj);
						} else {
							Destroy(recycledObj.gameObject);
						}
					});
				}
            } else {
				Debug.LogError("Unable to instantiate <" + weaponPrefab + ">");
			}
        }

        WeaponScript weaponScript = null;
        if (weaponGO != null) {
            weaponScript = weaponGO.GetComponent<WeaponScript>();
            if (weaponScript != null) {
                // Runs for fresh and recycled instances alike, so InitWeapon has to reset any
                // state left over from a previous use.
                weaponScript.InitWeapon(weaponLevel);
                weaponScript.ApplyCustomization(currentCustomization);
                weaponScript.destroyWeaponDelegate += WeaponDestroyHandler;
                allActiveWeapons.Add(weaponScript);
                Singleton<WeaponController>.instance.RegisterWeapon(weaponGO);
            } else {
                Debug.LogError("Unable to find WeaponScript in <" + weaponGO + ">");
            }
        }

        return weaponScript;
    }

    protected virtual GameObject GetPrefab() {
        if (weaponPrefabs == null || weaponPrefabs.Length == 0) {
            return null;
        }

        GameObject result = null;
        // With 5 prefabs and upgradedOnlyIndexStart 3, level 0 picks only from indexes 0–2. Any
        // other level, or a start of 0, uses all 5.
        int weaponPrefabsCount = (upgradedOnlyIndexStart == 0 || weaponLevel != 0) ? weaponPrefabs.Length : upgradedOnlyIndexStart;

        if (randomizeOrder) {
            int index = -1;
            if (dropRates == null || dropRates.Length == 0) {
                index = Random.Range(0, weaponPrefabsCount);
            } else {
                // Weighted pick over the eligible rates. For rates {1,3,1} the total is 5. A
                // threshold of 2.2 fails at i=0 (2.2<1), leaving the accumulation at 1, then
                // passes at i=1 (2.2<4), so index 1 is chosen. If every rate is zero no index
                // matches, and null is returned.
                float totalDropRate = dropRates.Take(weaponPrefabsCount).Sum();
                float randomDropRateThreshold = Random.Range(0f, totalDropRate);
                float currentDropRateAccumulation = 0f;
                for (int i=0; i<dropRates.Length && i<weaponPrefabs.Length; i++) {
                    if (randomDropRateThreshold < dropRates[i] + currentDropRateAccumulation) {
                        index = i;
                        break;
                    }
                    currentDropRateAccumulation += dropRates[i];
                }
            }

            if (index >= 0) {
                result = weaponPrefabs[index];
            }
        } else {
            // Cycles 0,1,2,0… when 3 prefabs are eligible, wrapping at the eligible count.
            result = weaponPrefabs[currentIndex];
            currentIndex++;
            currentIndex %= weaponPrefabsCount;
        }
        return result;
    }

    protected override void OnDestroy() {
        // Pooled instances are inactive spares owned by this manager, so they are destroyed with
        // it.
        if(!isDestroyed) {
            foreach (Queue<RecycleObject> allRecycledObjects in allRecycleQueues.Values)
            {
                while (allRecycledObjects.Count > 0)
                {
                    RecycleObject recycledObj = allRecycledObjects.Dequeue();

                    if(recycledObj != null)
                    {
                        Destroy(recycledObj.gameObject);
                    }
                }
            }
        }
        base.OnDestroy();
    }
}
