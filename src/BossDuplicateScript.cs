/*
 * A duplicate boss that removes itself after 180 seconds or on a stage reset, and spawns destroyPS
 * when it does. OnDestroy runs however the object goes away. It tells the local boss's
 * duplicate-creating state to call ResetSpawnedBoss, then drops the reset subscription. KillBoss
 * plays the Dead state and keeps the object for 7 seconds before that cleanup runs.
 */
using UnityEngine;

public class BossDuplicateScript : BossScript
{
    public GameObject destroyPS;

    protected override void Start()
    {
        base.Start();

        // The timer and the stage reset share one handler, so whichever comes first ends the
        // duplicate.
        Invoke("StageResetHandler", 180f);
        // This is removed again in OnDestroy, so the GameController delegate holds no handler for
        // a destroyed duplicate.
        Singleton<GameController>.instance.StageResetDelegate += this.StageResetHandler;
    }

    private void StageResetHandler()
    {
        Instantiate(destroyPS);
        Destroy(gameObject);
    }

    private void OnDestroy() {
        BossScript lBossScript = Singleton<BossController>.instance.GetLocalBoss();
        if(lBossScript != null) {
            BossActionMachine lBossActionMachine = lBossScript.GetComponent<BossActionMachine>();
            if(lBossActionMachine != null) {
                CreateDuplicateBossActionState lCreateDuplicateBossActionState = lBossActionMachine.GetDuplicateBossState();
                if(lCreateDuplicateBossActionState != null) {
                    lCreateDuplicateBossActionState.ResetSpawnedBoss();
                }
            }
        }
        Singleton<GameController>.instance.StageResetDelegate -= this.StageResetHandler;
    }

    public override void KillBoss(bool playDeadEffects = true)
    {
        // A second kill returns here, so the Dead state, the effect and the delayed destroy each
        // happen only once.
        if (bossDead)
        {
            return;
        }

        if (isCrushed)
        {
            UncrushBoss();
        }

        Singleton<CameraController>.instance.ActivateKillCam(head);
        currentHP = 0;
        lastKillTime = Time.time;

        bool lBossDead = false;

        if (playDeadEffects)
        {
        }

        if (bossActionMachine != null)
        {
            bossActionMachine.PlayState(BossActionStateID.Dead, null);
        }

        if (playDeadEffects)
        {
        }

        bossDead = true;
        Instantiate(destroyPS);
        Destroy(gameObject, 7f);
    }
}
