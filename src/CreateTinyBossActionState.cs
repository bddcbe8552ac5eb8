/*
 * A boss action state that holds the boss with its hands pinned in front of it and spawns one tiny
 * special boss during a timed action. On entry it severs both hands and turns them into kinematic
 * triggers. It also freezes rotation on the body, head and feet, disables dragging, pushes the
 * colliders forward in z, makes the boss invincible and starts continuous healing. Each update
 * places the hands from the body position and, once actionTimer passes 2, asks the BossController
 * singleton for a TINYBOSS at the boss's position. LeaveState reverses these changes, reconnects
 * the hands and clears the spawn flag, so the next entry can spawn again.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CreateTinyBossActionState : BossActionState
{
    /// <summary>
    /// Hand z positions read on entry: x for the left hand, y for the right.
    /// </summary>
    Vector2 oldZs = Vector2.zero;
    /// <summary>
    /// Head and body constraints captured when the state is entered.
    /// </summary>
    RigidbodyConstraints oldHeadConstraints;
    RigidbodyConstraints oldBodyConstraints;

    /// <summary>
    /// Offsets from the body position. With the body at (-1, 0.5, 0), the left hand lands at (-1.4,
    /// 0.9, -0.5) and the right at (-0.6, 0.9, -0.5).
    /// </summary>
    Vector3 leftHandOffset = new Vector3(-0.4f, 0.4f, -0.5f);
    Vector3 rightHandOffset = new Vector3(0.4f, 0.4f, -0.5f);
    Vector3 shieldOffset = new Vector3(0.0f, 0.7f, -0.6f);

    GameObject shieldGo;
    public SheildSphereScript shieldScript;
    bool spawnedPoof = false;
    /// <summary>
    /// Guards the spawn so it happens at most once between clears, in LeaveState or
    /// ResetSpawnedBoss.
    /// </summary>
    bool spawnedBoss = false;

    /// <summary>
    /// Tags the state as CreateTinyBoss with actionTime 5, which EnterState restores on every
    /// entry.
    /// </summary>
    public CreateTinyBossActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
    {
        this.stateID = BossActionStateID.CreateTinyBoss;

        this.actionTime = 5f;
    }

    public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
    {
        this.actionTime = 5f;
        this.ownerBossScript.PlayExpression(BossExpression.Angry, 3f, BossSound.None);
        this.ownerBossScript.DisableDragging();

        // Kinematic, gravity-free trigger hands can be placed by transform in UpdateState without
        // physics forces moving them or collisions pushing other bodies.
        this.ownerBossScript.leftHand.GetComponent<Rigidbody>().isKinematic = true;
        this.ownerBossScript.leftHand.GetComponent<Rigidbody>().useGravity = false;
        this.ownerBossScript.rightHand.GetComponent<Rigidbody>().isKinematic = true;
        this.ownerBossScript.rightHand.GetComponent<Rigidbody>().useGravity = false;
        this.ownerBossScript.leftHand.GetComponent<CapsuleCollider>().isTrigger = true;
        this.ownerBossScript.rightHand.GetComponent<CapsuleCollider>().isTrigger = true;


        // Body and head lose all rotation and z movement while the state runs; on exit only X and
        // Y rotation stay frozen.
        this.oldBodyConstraints = this.ownerBossScript.body.GetComponent<Rigidbody>().constraints;
        this.ownerBossScript.body.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        this.oldHeadConstraints = this.ownerBossScript.head.GetComponent<Rigidbody>().constraints;
        this.ownerBossScript.head.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;


        // Z values are read before the hands are severed. The hands are then set to world z -0.5,
        // matching the z of the offsets used each update.
        this.oldZs.x = this.ownerBossScript.leftHand.transform.position.z;
        this.oldZs.y = this.ownerBossScript.rightHand.transform.position.z;
        this.ownerBossScript.leftHand.SeverBodyPart();
        this.ownerBossScript.rightHand.SeverBodyPart();

        this.ownerBossScript.leftHand.transform.position = new Vector3(this.ownerBossScript.leftHand.transform.position.x, this.ownerBossScript.leftHand.transform.position.y, -0.5f);
        this.ownerBossScript.rightHand.transform.position = new Vector3(this.ownerBossScript.rightHand.transform.position.x, this.ownerBossScript.rightHand.transform.position.y, -0.5f);

        // The feet are zeroed in rotation immediately and then fully rotation-frozen for the
        // length of the state.
        this.ownerBossScript.leftFoot.transform.localEulerAngles = Vector3.zero;
        this.ownerBossScript.rightFoot.transform.localEulerAngles = Vector3.zero;


        Rigidbody leftFootRb = this.ownerBossScript.leftFoot.gameObject.GetComponent<Rigidbody>();
            leftFootRb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;

            Rigidbody rightFootRb = this.ownerBossScript.rightFoot.gameObject.GetComponent<Rigidbody>();
            rightFootRb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;

            // Head, body and feet are turned toward zero, and the hands toward 270 (left) and 90
            // (right) degrees about z, each with 0.2 as the last argument.
            Utils.RotateTo(ownerBossScript.head.gameObject, Vector3.zero, 0.2f);
            Utils.RotateTo(ownerBossScript.body.gameObject, Vector3.zero, 0.2f);
            Utils.RotateTo(ownerBossScript.leftHand.gameObject, Vector3.forward * 270f, 0.2f);
            Utils.RotateTo(ownerBossScript.rightHand.gameObject, Vector3.forward * 90f, 0.2f);
            Utils.RotateTo(ownerBossScript.leftFoot.gameObject, Vector3.zero, 0.2f);
            Utils.RotateTo(ownerBossScript.rightFoot.gameObject, Vector3.zero, 0.2f);

            // These three changes are reversed in LeaveState; base.EnterState runs between
            // invincibility and the start of healing.
            ownerBossScript.MoveBossCollidersForwardZ();
            this.ownerBossScript.SetBossInvincible();
            base.EnterState(previousState, parameters);
            this.ownerBossScript.StartContinuousHeal();
    }

    public override void UpdateState(float deltaTime)
    {
        // The hands are repositioned on every call so they stay at the fixed offsets from the
        // moving body.
        this.ownerBossScript.leftHand.transform.position = this.ownerBossScript.body.transform.position + this.leftHandOffset;
        this.ownerBossScript.rightHand.transform.position = this.ownerBossScript.body.transform.position + this.rightHandOffset;

        // The flag is set on the first update in which actionTimer is still below 1.
        if (this.actionTimer < 1f && spawnedPoof == false)
        {
            spawnedPoof = true;
        }

        // The spawn check reads actionTimer before base.UpdateState runs at the end of the method.
        // With readings of 1.95 and 2.1, the spawn fires on the 2.1 update only.
        if (this.actionTimer > 2f && spawnedBoss == false)
        {
            this.spawnedBoss = true;

            // The tiny boss reuses this boss's info, owner, position and lastKillTime, with
            // BossScript.DEFAULT_MAX_HP as its health argument.
            Singleton<BossController>.instance.SpawnSpecialBoss(BossSpecialType.TINYBOSS, ownerBossScript.currentBossInfo, this.ownerBossScript.ownerPlayerID, this.ownerBossScript.transform.position, BossScript.DEFAULT_MAX_HP, ownerBossScript.lastKillTime);
        }

        base.UpdateState(deltaTime);
    }

    /// <summary>
    /// Lets the spawn happen again without leaving the state.
    /// </summary>
    public void ResetSpawnedBoss()
    {
        this.spawnedBoss = false;
    }

    /// <summary>
    /// Restores the hands to dynamic, gravity-driven, solid colliders, matching the settings
    /// EnterState changed.
    /// </summary>
    public override void LeaveState(BossActionStateID nextState)
    {
        this.ownerBossScript.leftHand.GetComponent<Rigidbody>().isKinematic = false;
        this.ownerBossScript.leftHand.GetComponent<Rigidbody>().useGravity = true;
        this.ownerBossScript.rightHand.GetComponent<Rigidbody>().isKinematic = false;
        this.ownerBossScript.rightHand.GetComponent<Rigidbody>().useGravity = true;
        this.ownerBossScript.leftHand.GetComponent<CapsuleCollider>().isTrigger = false;
        this.ownerBossScript.rightHand.GetComponent<CapsuleCollider>().isTrigger = false;

        // Feet, body and head end with Z position and X and Y rotation frozen, so they may again
        // rotate about z.
        Rigidbody leftFootRb = this.ownerBossScript.leftFoot.gameObject.GetComponent<Rigidbody>();
        Rigidbody rightFootRb = this.ownerBossScript.rightFoot.gameObject.GetComponent<Rigidbody>();
        leftFootRb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
        rightFootRb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;

        // Turns the hands back toward zero from the angles set on entry.
        Utils.RotateTo(ownerBossScript.leftHand.gameObject, Vector3.zero, 0.2f);
        Utils.RotateTo(ownerBossScript.rightHand.gameObject, Vector3.zero, 0.2f);

        this.ownerBossScript.body.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
        this.ownerBossScript.head.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
        // Local z 0.01 is set on both hands before ReconnectBodyPart, replacing the world z -0.5
        // used during the state.
        this.ownerBossScript.leftHand.transform.localPosition = new Vector3(this.ownerBossScript.leftHand.transform.localPosition.x, this.ownerBossScript.leftHand.transform.localPosition.y, 0.01f);
        this.ownerBossScript.rightHand.transform.localPosition = new Vector3(this.ownerBossScript.rightHand.transform.localPosition.x, this.ownerBossScript.rightHand.transform.localPosition.y, 0.01f);
        this.ownerBossScript.leftHand.ReconnectBodyPart();
        this.ownerBossScript.rightHand.ReconnectBodyPart();

        this.ownerBossScript.EnableDragging();

        // Only an existing shield is destroyed, and the field is nulled so a later exit skips it.
        if (this.shieldGo != null)
        {
            GameObject.Destroy(shieldGo);
            this.shieldGo = null;
        }

        // Undoes the collider move, invincibility and healing started in EnterState.
        ownerBossScript.MoveBossCollidersNormalZ();
        this.ownerBossScript.RemoveBossInvincible();
        this.ownerBossScript.StopContinuousHeal();

        // Clearing the flag here lets the next entry spawn another tiny boss without a call to
        // ResetSpawnedBoss.
        this.spawnedBoss = false;
    }

}
