/*
 * A boss action state that, during a timed action, pins the boss's hands in front of its body and
 * spawns one duplicate special boss. EnterState severs both hands and makes them kinematic
 * triggers. It also freezes rotation on the body, head and feet, disables dragging, moves the
 * colliders forward in z, makes the boss invincible and starts continuous healing. UpdateState
 * sets the hands from the body position on every call and, once actionTimer passes 2, asks the
 * BossController singleton for a DUPLICATEBOSS at the boss's position. LeaveState reverses these
 * changes and reconnects the hands, but the spawn flag is cleared only through ResetSpawnedBoss.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CreateDuplicateBossActionState : BossActionState
{
    /// <summary>
    /// Hand z positions read on entry: x holds the left hand, y the right.
    /// </summary>
    Vector2 oldZs = Vector2.zero;
    /// <summary>
    /// Head and body constraints as they were when the state was entered.
    /// </summary>
    RigidbodyConstraints oldHeadConstraints;
    RigidbodyConstraints oldBodyConstraints;

    /// <summary>
    /// Added to the body position on each update. With the body at (2, 1, 0), the left hand sits at
    /// (1.6, 1.4, -0.5) and the right at (2.4, 1.4, -0.5).
    /// </summary>
    Vector3 leftHandOffset = new Vector3(-0.4f, 0.4f, -0.5f);
    Vector3 rightHandOffset = new Vector3(0.4f, 0.4f, -0.5f);
    Vector3 shieldOffset = new Vector3(0.0f, 0.7f, -0.6f);

    GameObject shieldGo;
    public SheildSphereScript shieldScript;
    /// <summary>
    /// One-shot guards for UpdateState; spawnedBoss keeps SpawnSpecialBoss from being called on
    /// every update after actionTimer passes 2.
    /// </summary>
    bool spawnedPoof = false;
    bool spawnedBoss = false;

    /// <summary>
    /// Tags the state as CreateDuplicateBoss and sets actionTime to 5; EnterState sets it again, so
    /// every entry starts from 5.
    /// </summary>
    public CreateDuplicateBossActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
    {
        this.stateID = BossActionStateID.CreateDuplicateBoss;

        this.actionTime = 5f;
    }

    public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
    {
        this.actionTime = 5f;
        this.ownerBossScript.PlayExpression(BossExpression.Angry, 3f, BossSound.None);
        this.ownerBossScript.DisableDragging();

        // The hands become kinematic, gravity-free triggers. Moving them by transform in
        // UpdateState is then not undone by physics, and they produce no collision response
        // against the body or other colliders.
        this.ownerBossScript.leftHand.GetComponent<Rigidbody>().isKinematic = true;
        this.ownerBossScript.leftHand.GetComponent<Rigidbody>().useGravity = false;
        this.ownerBossScript.rightHand.GetComponent<Rigidbody>().isKinematic = true;
        this.ownerBossScript.rightHand.GetComponent<Rigidbody>().useGravity = false;
        this.ownerBossScript.leftHand.GetComponent<CapsuleCollider>().isTrigger = true;
        this.ownerBossScript.rightHand.GetComponent<CapsuleCollider>().isTrigger = true;


        // FreezeRotation locks all three rotation axes; LeaveState later freezes only X and Y
        // rotation, which frees rotation about z again.
        this.oldBodyConstraints = this.ownerBossScript.body.GetComponent<Rigidbody>().constraints;
        this.ownerBossScript.body.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        this.oldHeadConstraints = this.ownerBossScript.head.GetComponent<Rigidbody>().constraints;
        this.ownerBossScript.head.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;


        // Z positions are read before SeverBodyPart. The severed hands are then pushed to world z
        // -0.5, the same depth the hand offsets keep during UpdateState.
        this.oldZs.x = this.ownerBossScript.leftHand.transform.position.z;
        this.oldZs.y = this.ownerBossScript.rightHand.transform.position.z;
        this.ownerBossScript.leftHand.SeverBodyPart();
        this.ownerBossScript.rightHand.SeverBodyPart();

        this.ownerBossScript.leftHand.transform.position = new Vector3(this.ownerBossScript.leftHand.transform.position.x, this.ownerBossScript.leftHand.transform.position.y, -0.5f);
        this.ownerBossScript.rightHand.transform.position = new Vector3(this.ownerBossScript.rightHand.transform.position.x, this.ownerBossScript.rightHand.transform.position.y, -0.5f);

        // The feet snap to zero local rotation at once and are then rotation-frozen, so physics
        // cannot tilt them while the state runs.
        this.ownerBossScript.leftFoot.transform.localEulerAngles = Vector3.zero;
        this.ownerBossScript.rightFoot.transform.localEulerAngles = Vector3.zero;


        Rigidbody leftFootRb = this.ownerBossScript.leftFoot.gameObject.GetComponent<Rigidbody>();
            leftFootRb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;

            Rigidbody rightFootRb = this.ownerBossScript.rightFoot.gameObject.GetComponent<Rigidbody>();
            rightFootRb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;

            // Head, body and feet turn toward zero rotation, while the left hand turns to 270
            // degrees about z and the right to 90; each call is passed 0.2 as its last argument.
            Utils.RotateTo(ownerBossScript.head.gameObject, Vector3.zero, 0.2f);
            Utils.RotateTo(ownerBossScript.body.gameObject, Vector3.zero, 0.2f);
            Utils.RotateTo(ownerBossScript.leftHand.gameObject, Vector3.forward * 270f, 0.2f);
            Utils.RotateTo(ownerBossScript.rightHand.gameObject, Vector3.forward * 90f, 0.2f);
            Utils.RotateTo(ownerBossScript.leftFoot.gameObject, Vector3.zero, 0.2f);
            Utils.RotateTo(ownerBossScript.rightFoot.gameObject, Vector3.zero, 0.2f);

            // Collider depth, invincibility and healing set here are each undone in LeaveState;
            // base.EnterState runs after invincibility is on and before healing starts.
            ownerBossScript.MoveBossCollidersForwardZ();
            this.ownerBossScript.SetBossInvincible();
            base.EnterState(previousState, parameters);
            this.ownerBossScript.StartContinuousHeal();
    }

    public override void UpdateState(float deltaTime)
    {
        // Hand positions are rewritten on every update, so the hands follow the body at the fixed
        // offsets wherever it moves.
        this.ownerBossScript.leftHand.transform.position = this.ownerBossScript.body.transform.position + this.leftHandOffset;
        this.ownerBossScript.rightHand.transform.position = this.ownerBossScript.body.transform.position + this.rightHandOffset;

        // The timer checks below run after base.UpdateState, so they see actionTimer as that call
        // leaves it.
        base.UpdateState(deltaTime);

        if (this.actionTimer > 1f && spawnedPoof == false)
        {
            spawnedPoof = true;
        }

        // Spawns at most once until ResetSpawnedBoss clears the flag. With updates at 1.9 and
        // 2.05, the spawn fires on the 2.05 update and the flag blocks every later one.
        if (this.actionTimer > 2f && spawnedBoss == false)
        {
            this.spawnedBoss = true;

            // The new boss takes this boss's info, owner, position and lastKillTime, but starts at
            // BossScript.DEFAULT_MAX_HP rather than any health value read from this boss.
            Singleton<BossController>.instance.SpawnSpecialBoss(BossSpecialType.DUPLICATEBOSS, ownerBossScript.currentBossInfo, this.ownerBossScript.ownerPlayerID, this.ownerBossScript.transform.position, BossScript.DEFAULT_MAX_HP, ownerBossScript.lastKillTime);
        }
    }

    /// <summary>
    /// The only place this class clears spawnedBoss; until it runs, entering the state again spawns
    /// no further boss.
    /// </summary>
    public void ResetSpawnedBoss()
    {
        this.spawnedBoss = false;
    }

    /// <summary>
    /// Undoes EnterState: the hands go back to dynamic, gravity-driven, solid colliders, and
    /// dragging is enabled at the end.
    /// </summary>
    public override void LeaveState(BossActionStateID nextState)
    {
        this.ownerBossScript.leftHand.GetComponent<Rigidbody>().isKinematic = false;
        this.ownerBossScript.leftHand.GetComponent<Rigidbody>().useGravity = true;
        this.ownerBossScript.rightHand.GetComponent<Rigidbody>().isKinematic = false;
        this.ownerBossScript.rightHand.GetComponent<Rigidbody>().useGravity = true;
        this.ownerBossScript.leftHand.GetComponent<CapsuleCollider>().isTrigger = false;
        this.ownerBossScript.rightHand.GetComponent<CapsuleCollider>().isTrigger = false;

        // Feet, body and head end with Z position and X and Y rotation frozen, which leaves
        // rotation about z free.
        Rigidbody leftFootRb = this.ownerBossScript.leftFoot.gameObject.GetComponent<Rigidbody>();
        Rigidbody rightFootRb = this.ownerBossScript.rightFoot.gameObject.GetComponent<Rigidbody>();
        leftFootRb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
        rightFootRb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;

        // The hands turn back toward zero rotation from the 270 and 90 degrees set on entry.
        Utils.RotateTo(ownerBossScript.leftHand.gameObject, Vector3.zero, 0.2f);
        Utils.RotateTo(ownerBossScript.rightHand.gameObject, Vector3.zero, 0.2f);

        this.ownerBossScript.body.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
        this.ownerBossScript.head.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
        // The hands go to a local z of 0.01 before ReconnectBodyPart is called, not to the world z
        // of -0.5 they held during the state.
        this.ownerBossScript.leftHand.transform.localPosition = new Vector3(this.ownerBossScript.leftHand.transform.localPosition.x, this.ownerBossScript.leftHand.transform.localPosition.y, 0.01f);
        this.ownerBossScript.rightHand.transform.localPosition = new Vector3(this.ownerBossScript.rightHand.transform.localPosition.x, this.ownerBossScript.rightHand.transform.localPosition.y, 0.01f);
        this.ownerBossScript.leftHand.ReconnectBodyPart();
        this.ownerBossScript.rightHand.ReconnectBodyPart();

        this.ownerBossScript.EnableDragging();

        // shieldGo is destroyed and cleared only when it is set, so leaving works the same whether
        // or not a shield exists.
        if (this.shieldGo != null)
        {
            GameObject.Destroy(shieldGo);
            this.shieldGo = null;
        }

        // Reverses MoveBossCollidersForwardZ, SetBossInvincible and StartContinuousHeal from
        // EnterState, in that order.
        ownerBossScript.MoveBossCollidersNormalZ();
        this.ownerBossScript.RemoveBossInvincible();
        this.ownerBossScript.StopContinuousHeal();
    }

}
