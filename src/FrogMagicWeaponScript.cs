/*
 * A projectile that sticks to the first boss body part it touches. After 5 seconds it replaces
 * that boss with a frog special boss that keeps the boss's owner id, HP and last kill time, then
 * deactivates itself. While alive, it hooks the HUD menu button and the boss-tab toggle so they
 * reset bosses, and OnDestroy unhooks them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FrogMagicWeaponScript : ProjectileWeaponScript
{

    public GameObject smokeExplosionPrefab;

	private void Start() {
        Singleton<HUD>.instance.menuButton.OnClick += MenuResetBoss;
        Singleton<HUD>.instance.bossTab.OnToggle += BossTabReset;

    }

    private void OnTriggerEnter(Collider other)
	{
		if (other.tag == GameConstants.TAG_BODY_PART)
		{
            BossScript bossScript = other.GetComponent<BodyPart>().bossScript;
            if (bossScript == null) return;
            // The collider is disabled on the first hit so a later trigger cannot start a second
            // transformation.
            if (!GetComponent<SphereCollider>().enabled) return;
            GetComponent<SphereCollider>().enabled = false;
            // Parented to the boss body and placed 8 units along local -z, so it moves with the
            // boss until the swap.
            transform.parent = bossScript.body.transform;
            transform.localPosition = Vector3.zero - Vector3.forward*8;

            StartCoroutine(ChangeBossToFrog(bossScript, 5));
		}
	}

    IEnumerator ChangeBossToFrog(BossScript affectedBoss, float delayTime){
        yield return new WaitForSeconds(delayTime);

        Instantiate(smokeExplosionPrefab, transform.position, Quaternion.identity);   //instantiate explosion   
        GetComponent<SphereCollider>().enabled = false;
        // The old boss is removed before the frog is spawned at the projectile's position on the
        // boss body.
        Singleton<BossController>.instance.RemoveBoss(affectedBoss);
        string id = affectedBoss.ownerPlayerID;
        float hp = affectedBoss.currentHP;
        float lkt = affectedBoss.lastKillTime;
        Singleton<BossController>.instance.SpawnSpecialBoss(BossSpecialType.FROG, affectedBoss.currentBossInfo, id, transform.position, hp, lkt);
        gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The HUD may already be gone during scene teardown or on quit.
        if (Singleton<HUD>.instance != null)
        {
            Singleton<HUD>.instance.menuButton.OnClick -= MenuResetBoss;
            Singleton<HUD>.instance.bossTab.OnToggle -= BossTabReset;
        }
    }

    private void MenuResetBoss() {
        // The menu button resets all bosses only while the boss tab is on.
        if (Singleton<HUD>.instance.bossTab.IsOn) {
            Singleton<BossController>.instance.ResetAllBosses();
        }
    }

    private void BossTabReset(tk2dUIToggleButton toggle) {
        ResetBoss();
    }

    private void ResetBoss() {
        // Any toggle of the boss tab, on or off, resets all bosses, but only with at most one
        // player.
        if (MultiplayerController.instance.playerCount <= 1) {
            Singleton<BossController>.instance.ResetAllBosses();
        }
    }
}
