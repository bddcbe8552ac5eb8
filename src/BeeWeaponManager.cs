/*
 * Spawns bee hives like any other weapon, then links each spawned hive back to this manager so the
 * hive can ask it for bees. CreateBee places a bee at the hive's position. It reuses a bee from
 * the recycle queue when one is waiting. Otherwise it instantiates beePrefab and hands
 * RecycleBeeObjectsHandler to the new bee's RecycleObject; that handler puts recycled bees back
 * into the queue. Each bee is set up with the manager's weapon level and customization and
 * registered with the WeaponController. On destroy, any bees still waiting in the queue are
 * destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeeWeaponManager : WeaponManager {
    public GameObject beePrefab;

    protected Queue<RecycleObject> recycleBeeQueue = new Queue<RecycleObject>();

    public override WeaponScript CreateWeapon(Vector3 spawnPos, Quaternion rotation) {
        WeaponScript weaponScript = base.CreateWeapon(spawnPos, rotation);

        if (weaponScript!=null) {
            BeeHiveWeaponScript beeHive = weaponScript.GetComponent<BeeHiveWeaponScript>();
            if (beeHive != null) {
                beeHive.InitManager(this);
            }
        }

        return weaponScript;
    }

    public void CreateBee(BeeHiveWeaponScript beeHive) {
        if (beeHive != null) {
            GameObject beeInstance = null;
            WeaponScript beeWeaponScript = null;
            Vector3 spawnPosition = beeHive.transform.position;

            if (recycleBeeQueue.Count > 0) {
                RecycleObject recycleBee = recycleBeeQueue.Dequeue();
                // A null queue entry, or a Get that gives no instance, leaves beeInstance null,
                // and a fresh bee is instantiated below.
                if(recycleBee != null) {
                    beeInstance = recycleBee.Get(spawnPosition, Quaternion.identity);
                }
            }

            if (beeInstance == null) {
                beeInstance = Instantiate(beePrefab, spawnPosition, Quaternion.identity);
                if (beeInstance != null) {
                    RecycleObject recycleObject = beeInstance.GetComponent<RecycleObject>();
                    if (recycleObject != null) {
                        recycleObject.Init(RecycleBeeObjectsHandler);
                    }
                }
                else {
                    Debug.LogError("Unable to instantiate <" + weaponPrefab + ">");
                }
            }

            if (beeInstance != null) {
                beeWeaponScript = beeInstance.GetComponent<WeaponScript>();
                if (beeWeaponScript != null) {
                    // Reused and new bees both pass through here, so each one starts from
                    // InitWeapon at the manager's current level and customization.
                    beeWeaponScript.InitWeapon(weaponLevel);
                    beeWeaponScript.ApplyCustomization(currentCustomization);
                    WeaponController.instance.RegisterWeapon(beeInstance);
                }
                else {
                    Debug.LogError("Unable to find WeaponScript in <" + beeInstance + ">");
                }
            }
        }
    }

    /** recycle objects handling */
    public void RecycleBeeObjectsHandler(RecycleObject recycleObj) {
        if (recycleBeeQueue != null) {
            recycleBeeQueue.Enqueue(recycleObj);
        }
        else {
            Destroy(recycleObj.gameObject);
        }
    }

    protected override void OnDestroy() {
        if (isDestroyed == false) {
            // clean up queue
            while (recycleBeeQueue.Count > 0) {
                RecycleObject recycleObj = recycleBeeQueue.Dequeue();
                if (recycleObj != null) {
                    Destroy(recycleObj.gameObject);
                }
            }
        }
        base.OnDestroy();
    }
}
