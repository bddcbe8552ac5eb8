/*
 * A falling nuke that gets an extra downward push from half of gravity at start. On a successful
 * hit it swaps a living local boss for a skeleton special boss at the same position, carrying over
 * owner, HP and last kill time, then records that HP and blinds the screen. Hitting a wall spawns
 * the explosion effect and counts as a hit on the local boss's left foot. Touching the stage's
 * bottom wall trigger also spawns the explosion effect.
 */
using UnityEngine;

public class NukeWeaponScript : WeaponScript {

	public GameObject nukeExplosionPS;

	// Use this for initialization
	void Start () {
		// Default ForceMode.Force applied once, in a single frame, on top of normal gravity.
		GetComponent<Rigidbody>().AddForce(Physics.gravity*0.5f);
	}
	

	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
		bool result = base.AttackBoss(bodyPart, position);
        if (result)
        {
            BossScript closestBoss = Singleton<BossController>.instance.GetClosestBoss(transform.position);
                bool _skeknockback = true;
                if(_skeknockback)
                {
                    BossScript b = Singleton<BossController>.instance.GetLocalBoss();
                    string oOwnerPlayerId = b.ownerPlayerID;
                    float oCurrentHP = b.currentHP;
                    float oLastKillTime= b.lastKillTime;

                    // A boss already at zero HP is left as it is.
                    if(oCurrentHP>0)
                    {
                    // The old boss is removed before the skeleton takes its place with the same
                    // stats.
                    Singleton<BossController>.instance.RemoveBoss (b);
                    Singleton<BossController>.instance.SpawnSpecialBoss(BossSpecialType.SKELETON, b.currentBossInfo, oOwnerPlayerId, b.transform.position, oCurrentHP, oLastKillTime);
                    Singleton<BossBattleController>.instance.SetLastRecordedHP (oCurrentHP);
                    }
                }
            Singleton<CameraController>.instance.ScreenBlind();
        }
		return result;
	}

	protected override bool CollideWall(Collider wall, Vector3 position) {
		
		BodyPart mainBP = Singleton<BossController>.instance.GetLocalBoss().leftFoot;
		// z of -3 draws the explosion in front of the scene.
		GameObject nukeExplosion = (GameObject)Instantiate(nukeExplosionPS, new Vector3(transform.position.x, transform.position.y, -3),Quaternion.identity);
		
		// A wall hit always counts as hitting the local boss, which starts the skeleton swap.
		return AttackBoss(mainBP, position);
	}

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.Equals(Singleton<StageController>.instance.currentStage.bottomWallGO))
        {
            GameObject nukeExplosion = (GameObject)Instantiate(nukeExplosionPS, new Vector3(transform.position.x, transform.position.y, -3), Quaternion.identity);
        }
    }
	
}
