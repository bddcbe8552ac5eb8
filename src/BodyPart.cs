/*
 * Keeps one limb or the torso of a ragdoll boss in step with its parent BossScript: it plays the
 * part's rest LWF animation, forwards drag and wall-hit events to the boss, and adds forces,
 * wounds and attached objects. Awake records the part's local transform and sprite-container
 * transform as the rest pose, and Start, once the boss's body and head exist, records offsets from
 * them. Heal, sever and boundary logic reads that rest pose. Every visual change goes through the
 * virtual Set* methods, which also serve as the per-frame step of the *OverTime coroutines. A
 * timed heal tweens all values back and then finishes the structural reset in a delayed coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using LWF;
using LWF.UnityRenderer;
using LWF.Internal;

/// <summary>
/// Chooses which rest animation Start plays, whether the part may be severed or repositioned (Body
/// never is), and which periodic boundary check Awake schedules.
/// </summary>
public enum BodyPartType{
	Body, Head,
	LeftFoot, LeftHand,
	RightFoot, RightHand,
	Special
};

/// <summary>
/// Abstract base for every part of a boss; it needs a DraggableObject and a Rigidbody on the same
/// GameObject, an assigned spritesContainer and a BossScript on a parent.
/// </summary>
public abstract class BodyPart : MonoBehaviour {

    /// <summary>
    /// Found with GetComponentInParent at the end of Awake; callbacks that test it for null ignore
    /// events until it is set.
    /// </summary>
    public BossScript bossScript { get; protected set; }

    /// <summary>
    /// Local-space rest transform captured in Awake; HealNow and HealOverTime restore scale from
    /// it.
    /// </summary>
    public Vector3 partOriginalPosition { get; protected set; }
    public Vector3 partOriginalRotation { get; protected set; }
    public Vector3 partOriginalScale { get; protected set; }

    public Vector3 partSpritesOriginalPosition { get; protected set; }
    public Vector3 partSpritesOriginalRotation { get; protected set; }
    public Vector3 partSpritesOriginalScale { get; protected set; }

    public Color skinOriginalColor { get; protected set; }
    public Color clothesOriginalColor { get; protected set; }

    /// <summary>
    /// Differences from the boss body and head taken in Start, used by
    /// SetPartToOriginalPositionRotationRelativeTo* to put the part back around them; the rotation
    /// offsets are plain Euler-angle differences.
    /// </summary>
    public Vector3 partOriginalPositionRelativeToBody { get; protected set; }
    public Vector3 partOriginalRotationRelativeToBody { get; protected set; }
    public Vector3 partOriginalPositionRelativeToHead { get; protected set; }
    public Vector3 partOriginalRotationRelativeToHead { get; protected set; }

	public BodyPartType bodyPartType;
    public tk2dBaseSprite skinSprite;
	public tk2dBaseSprite clothesSprite;
    public BossLWFSprite skinLWFSprite;
    public BossLWFSprite clothesLWFSprite;
    /// <summary>
    /// Lazy caches filled by GetSkinLWFMaterial, GetClothesLWFMaterial and the factory getters on
    /// first successful lookup; once set they are not looked up again.
    /// </summary>
    protected Material skinLWFMaterial;
    protected Material clothesLWFMaterial;
    protected Factory skinLWFFactory;
    protected Factory clothesLWFFactory;

    /// <summary>
    /// Parent of the part's sprites, wounds and attached objects; the Sprites* setters move it
    /// apart from the physics transform, so visual offsets leave the Rigidbody alone.
    /// </summary>
    public GameObject spritesContainer;

    public GameObject woundPrefab;

    /// <summary>
    /// Set by SeverBodyPart and cleared by ReconnectBodyPart; both methods return early when it
    /// already has the wanted value.
    /// </summary>
    public bool bodyPartSevered { get; protected set; }
    /// <summary>
    /// Null until the first AttachGameObject call, so every reader checks for null before
    /// iterating.
    /// </summary>
    public List<GameObject> attachedGameObjects { get; protected set; }

    // Input handling //
    protected bool isBeingDragged;


	// Rigidbody //
	protected Rigidbody myRigidBody;

    /// <summary>
    /// Returns the Rigidbody cached in Awake, or the one found later by the lazy lookups; null if
    /// the GameObject has none.
    /// </summary>
    public Rigidbody rigidbody
    {
        get
        {
            return myRigidBody;
        }
    }

    public DraggableObject draggableObject { get; private set; }

    /// <summary>
    /// One wound instance per WoundID slot, indexed by the enum's integer value, so a WoundID must
    /// lie below GameConstants.WOUND_ID_COUNT.
    /// </summary>
    protected GameObject[] currentWounds = new GameObject[GameConstants.WOUND_ID_COUNT];

    /// <summary>
    /// Decides what a boundary breach does: true asks BossController to reset the boss, false
    /// destroys the boss GameObject.
    /// </summary>
    public bool isRegularBoss = true;

	/// <summary>
	/// World units per axis; CheckBoundary fires when either |x| or |y| reaches this value.
	/// </summary>
	private float MAX_DISTANCE = 20.0f;
    /// <summary>
    /// Compared with a squared distance, so the limb trips at about 22.4 units from the body (22.4
    /// squared is about 500).
    /// </summary>
    private float MAX_LIMB_DISTANCE = 500.0f;

    /// <summary>
    /// Runs before Start on every part, so it only reads this part's own components; reading other
    /// parts' transforms is left to Start.
    /// </summary>
    protected virtual void Awake(){
        partOriginalScale = this.gameObject.transform.localScale;
        partOriginalPosition = this.gameObject.transform.localPosition;
        partOriginalRotation = this.gameObject.transform.localRotation.eulerAngles;

        // Throws if spritesContainer is unassigned, before the drag handler or the boundary checks
        // are set up.
        partSpritesOriginalScale = spritesContainer.transform.localScale;
        partSpritesOriginalPosition = spritesContainer.transform.localPosition;
        partSpritesOriginalRotation = spritesContainer.transform.localRotation.eulerAngles;

        skinOriginalColor = Color.white;
        clothesOriginalColor = Color.white;

        // DraggableObject is required; without it the next line throws and the rest of Awake is
        // skipped.
        draggableObject = gameObject.GetComponent<DraggableObject>();
        draggableObject.draggingObjectDelegate += BeingDraggedHandler;

        myRigidBody = GetComponent<Rigidbody>();

        bodyPartSevered = false;
        // The torso checks its absolute position, while every other part checks its distance from
        // the torso; both checks first run after 2 s and then every 2 s.
        if(bodyPartType == BodyPartType.Body || bodyPartType == BodyPartType.Body)
        {
            float time = 2.0f;
            InvokeRepeating("CheckBoundary", time, time);
        }
        else
        {


            float time = 2.0f;
            InvokeRepeating("CheckLimbBoundary", time, time);
        }

        // Assigned last, so drag callbacks raised during Awake see null and BeingDraggedHandler
        // ignores them.
        bossScript = GetComponentInParent<BossScript>();
	}

    /// <summary>
    /// Relies on bossScript having body and head set up by the time any part's Start runs.
    /// </summary>
    protected virtual void Start()
    {
        // Both offsets are in the parent's local space; for the body itself the body offset is
        // zero.
        partOriginalPositionRelativeToBody = transform.localPosition - bossScript.body.transform.localPosition;
        partOriginalRotationRelativeToBody = transform.localRotation.eulerAngles - bossScript.body.transform.localRotation.eulerAngles;
        partOriginalPositionRelativeToHead = transform.localPosition - bossScript.head.transform.localPosition;
        partOriginalRotationRelativeToHead = transform.localRotation.eulerAngles - bossScript.head.transform.localRotation.eulerAngles;

        // Shows each part's rest frame by playing its animation with the Stop clip type at frame
        // 0; a missing LWF sprite is simply skipped and Special plays nothing.
        switch (bodyPartType)
        {
            case BodyPartType.Body:
                if (clothesLWFSprite != null)
                {
                    clothesLWFSprite.PlayAnimation(BossAnimations.BodyClothes, LWFAnimationClipType.Stop, 0);
                }
                if (skinLWFSprite != null)
                {
                    skinLWFSprite.PlayAnimation(BossAnimations.BodySkin, LWFAnimationClipType.Stop, 0);
                }
                break;
            case BodyPartType.Head:
                if (skinLWFSprite != null)
                {
                    skinLWFSprite.PlayAnimation(BossAnimations.Head, LWFAnimationClipType.Stop, 0);
                }
                break;
            case BodyPartType.LeftFoot:
                if (clothesLWFSprite != null)
                {
                    clothesLWFSprite.PlayAnimation(BossAnimations.LegLeftClothes, LWFAnimationClipType.Stop, 0);
                }
                if (skinLWFSprite != null)
                {
                    skinLWFSprite.PlayAnimation(BossAnimations.LegLeftSkin, LWFAnimationClipType.Stop, 0);
                }
                break;
            case BodyPartType.LeftHand:
                if (clothesLWFSprite != null)
                {
                    clothesLWFSprite.PlayAnimation(BossAnimations.ArmLeftClothes, LWFAnimationClipType.Stop, 0);
                }
                if (skinLWFSprite != null)
                {
                    skinLWFSprite.PlayAnimation(BossAnimations.ArmLeftSkin, LWFAnimationClipType.Stop, 0);
                }
                break;
            case BodyPartType.RightFoot:
                if (clothesLWFSprite != null)
                {
                    clothesLWFSprite.PlayAnimation(BossAnimations.LegRightClothes, LWFAnimationClipType.Stop, 0);
                }
                if (skinLWFSprite != null)
                {
                    skinLWFSprite.PlayAnimation(BossAnimations.LegRightSkin, LWFAnimationClipType.Stop, 0);
                }
                break;
            case BodyPartType.RightHand:
                if (clothesLWFSprite != null)
                {
                    clothesLWFSprite.PlayAnimation(BossAnimations.ArmRightClothes, LWFAnimationClipType.Stop, 0);
                }
                if (skinLWFSprite != null)
                {
                    skinLWFSprite.PlayAnimation(BossAnimations.ArmRightSkin, LWFAnimationClipType.Stop, 0);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Wall impacts hurt the boss only if the relative speed reaches bossScript.wallDamageVelocity
    /// and CanHitWall allows it; the hit then deals wallCollideDamage as a Bruise with the Ouch
    /// reaction, and this part is passed as the part that was hit.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals(GameConstants.TAG_WALL))
        {
            if (collision.relativeVelocity.magnitude >= bossScript.wallDamageVelocity)
            {
                if (bossScript.CanHitWall())
                {
                    bossScript.AttackBoss(bossScript.wallCollideDamage, 0.5f, WoundID.Bruise, WeaponID.None, this, BossActionStateID.Ouch);
                }
            }
        }
    }

    /// <summary>
    /// Raised by DraggableObject on drag start and end.
    /// </summary>
    protected void BeingDraggedHandler(bool iIsBeingDragged)
    {
        // Forwards only real state changes; while bossScript is null the local flag is not updated
        // either, so the first change after setup is still reported.
        if (iIsBeingDragged != isBeingDragged && bossScript != null)
        {
            bossScript.SetBeingDragged(iIsBeingDragged);
            isBeingDragged = iIsBeingDragged;
        }
    }
	/// <summary>
	/// Looks up the Rigidbody if the cache is empty; if the GameObject has none, the force is
	/// dropped without an error.
	/// </summary>
	public virtual void AddForce(Vector3 force, ForceMode mode = ForceMode.Acceleration){
		if (myRigidBody == null){
			myRigidBody = GetComponent<Rigidbody>();
		}

		if (myRigidBody != null){
			myRigidBody.AddForce(force, mode);
		}
	}

	public virtual void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Acceleration){
		if (myRigidBody == null){
			myRigidBody = GetComponent<Rigidbody>();
		}

		if (myRigidBody != null){
			myRigidBody.AddForceAtPosition(force, position, mode);
		}
	}

    /// <summary>
    /// Reuses the existing wound object for this WoundID, or creates one under spritesContainer, so
    /// repeated hits of one kind update a single instance that WoundScript.ApplyWound adjusts for
    /// this body part type.
    /// </summary>
    public virtual void ApplyWound(WoundID woundID)
    {
        GameObject woundGO;
        // The enum value is used as the array index; an out-of-range WoundID throws here.
        if (currentWounds[(int)woundID] != null)
        {
            woundGO = currentWounds[(int)woundID];
        }
        else
        {
            woundGO = GameObject.Instantiate(woundPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

            if (woundGO != null)
            {
                // Parenting to the sprite container makes the wound follow sprite offsets and
                // scale; it is set to unit local scale at the container origin with the fixed z
                // GameConstants.WOUND_Z.
                woundGO.transform.parent = spritesContainer.transform;
                woundGO.transform.localScale = new Vector3(1, 1, 1);
                woundGO.transform.rotation = transform.rotation;
                woundGO.transform.localPosition = new Vector3(0, 0, GameConstants.WOUND_Z);

                currentWounds[(int)woundID] = woundGO;
            }
        }

        if (woundGO != null)
        {
            WoundScript woundScript = woundGO.GetComponent<WoundScript>();
            woundScript.ApplyWound(woundID, bodyPartType);
        }
    }
    /// <summary>
    /// The base version ignores the chance and applies the wound only to this part; it is virtual
    /// so derived parts can use woundSpreadChance.
    /// </summary>
    public virtual void ApplyWoundSpread(WoundID woundID, float woundSpreadChance = 0.5f)
    {
        ApplyWound(woundID);
    }
    /// <summary>
    /// Returns null when there is no skin LWF sprite or no child Renderer; a null result is not
    /// cached, so later calls try again.
    /// </summary>
    public Material GetSkinLWFMaterial()
    {
        if (skinLWFSprite != null && skinLWFMaterial == null)
        {
            Renderer renderer = skinLWFSprite.GetComponentInChildren<Renderer>();
            if (renderer != null)
            {
                skinLWFMaterial = renderer.material;
            }
        }
        return skinLWFMaterial;
    }
    public Material GetClothesLWFMaterial()
    {
        if (clothesLWFSprite != null && clothesLWFMaterial == null)
        {
            Renderer renderer = clothesLWFSprite.GetComponentInChildren<Renderer>();
            if (renderer != null)
            {
                clothesLWFMaterial = renderer.material;
            }
        }
        return clothesLWFMaterial;
    }

    /// <summary>
    /// Caches the factory from the skin BossLWFSprite; the colour setters use it to write the
    /// "_Color" material property.
    /// </summary>
    public Factory GetSkinLWFFactory()
    {
        if (skinLWFSprite != null && skinLWFFactory == null)
        {
            skinLWFFactory = skinLWFSprite.GetComponent<BossLWFSprite>().factory;
        }
        return skinLWFFactory;
    }
    public Factory GetClothesLWFFactory()
    {
        if (clothesLWFSprite != null && clothesLWFFactory == null)
        {
            clothesLWFFactory = clothesLWFSprite.GetComponent<BossLWFSprite>().factory;
        }
        return clothesLWFFactory;
    }

    /// <summary>
    /// Restores the part instantly: rest colours and scales, rest sprite-container offset and
    /// rotation, removes wounds, reconnects a severed part, makes the body non-kinematic, zeroes
    /// rip damage and destroys attached objects.
    /// </summary>
    public void HealNow()
    {
        // Stops any running tween, FinishTimedHeal and CheckBoundaryDelayed coroutine, so none can
        // overwrite the restored values afterwards; InvokeRepeating checks are not coroutines and
        // keep running.
        StopAllCoroutines();

        SetClothesColor(clothesOriginalColor);
        SetSkinColor(skinOriginalColor);

        SetBodyPartScale(partOriginalScale);
        SetBodyPartSpritesScale(partSpritesOriginalScale);

        SetBodyPartSpritesPosition(partSpritesOriginalPosition);
        SetBodyPartSpritesRotation(partSpritesOriginalRotation);

        // Wound objects stay in currentWounds; WoundScript.RemoveWound handles them, and
        // ApplyWound can reuse them later.
        for (int i = 0; i < currentWounds.Length; i++)
        {
            if (currentWounds[i] != null)
            {
                currentWounds[i].GetComponent<WoundScript>().RemoveWound();
            }
        }

        // The part's own transform is not reset here, only the sprite container; reconnecting
        // restores the joint limits instead.
        if (bodyPartSevered)
        {
            ReconnectBodyPart();
        }

        Rigidbody rigidbody = GetComponent<Rigidbody>();
        if (rigidbody.isKinematic)
        {
            rigidbody.isKinematic = false;
        }

        // Either rip helper may be missing, depending on whether the clothes use tk2d or LWF.
        RipHelperScript rh = GetRipHelper();
        if (rh != null)
        {
            rh.SetDamage(0.0f);
        }

        RipHelperScriptLWF rhl = GetRipHelperLWF();
        if (rhl != null)
        {
            rhl.SetDamage(0.0f);
        }

        ClearAttachedObjects();
    }
    /// <summary>
    /// Tweens the same values HealNow resets over healTime seconds and defers the structural steps
    /// (reconnect, rip reset, destroying attached objects) to FinishTimedHeal; healTime of zero or
    /// less heals at once.
    /// </summary>
    public void HealOverTime(float healTime)
    {
        // Zero is sent to HealNow because the tweens would divide timer by time.
        if (healTime <= 0.0f)
        {
            HealNow();
        }
        else
        {
            StopAllCoroutines();

            SetClothesColorOverTime(clothesOriginalColor, healTime);
            SetSkinColorOverTime(skinOriginalColor, healTime);

            SetBodyPartScaleOverTime(partOriginalScale, healTime);
            SetBodyPartSpritesScaleOverTime(partSpritesOriginalScale, healTime);

            SetBodyPartSpritesRotationOverTime(partSpritesOriginalRotation, healTime);
            SetBodyPartSpritesPositionOverTime(partSpritesOriginalPosition, healTime);

            for (int i = 0; i < currentWounds.Length; i++)
            {
                if (currentWounds[i] != null)
                {
                    currentWounds[i].GetComponent<WoundScript>().FadeAndRemoveWound(healTime);
                }
            }

            Rigidbody rigidbody = GetComponent<Rigidbody>();
            if (rigidbody.isKinematic)
            {
                rigidbody.isKinematic = false;
            }

            // Attached objects fade to zero alpha and get their own destroy timer over the same
            // time; ClearAttachedObjects in FinishTimedHeal then destroys any that remain and
            // empties the list.
            if (attachedGameObjects != null)
            {
                foreach (GameObject attachedObject in attachedGameObjects)
                {
                    if (attachedObject != null)
                    {
                        FadeScript fadeScript = attachedObject.AddComponent<FadeScript>();
                        fadeScript.FadeObject(0.0f, healTime);


                        AutoDestroyObject autoDestroyObject = attachedObject.AddComponent<AutoDestroyObject>();
                        autoDestroyObject.ResetDestroyTimer(healTime);
                    }
                }
            }

            // Started after StopAllCoroutines and the tweens, so a second HealOverTime call
            // cancels the pending finish of the first.
            StartCoroutine(FinishTimedHeal(healTime));
        }
    }

    /// <summary>
    /// Runs once healTime has passed; a later HealNow or HealOverTime call stops it through
    /// StopAllCoroutines.
    /// </summary>
    protected IEnumerator FinishTimedHeal(float healTime)
    {
        yield return new WaitForSeconds (healTime);

        ClearAttachedObjects ();
        if (bodyPartSevered)
        {
            ReconnectBodyPart();
        }

        RipHelperScript rh = GetRipHelper();
        if (rh != null)
        {
            rh.SetDamage(0.0f);
        }

        RipHelperScriptLWF rhl = GetRipHelperLWF();
        if (rhl != null)
        {
            rhl.SetDamage(0.0f);
        }
    }

    /// <summary>
    /// Destroys each non-null attached object and empties the list; nothing happens before the
    /// first attach, while the list is still null.
    /// </summary>
    public void ClearAttachedObjects()
    {
        if (attachedGameObjects != null)
        {
            foreach (GameObject attachedObject in attachedGameObjects)
            {
                if (attachedObject != null)
                {
                    Destroy(attachedObject);
                }
            }
            attachedGameObjects.Clear();
        }
    }
    /// <summary>
    /// The body is its own reference, so it returns at once; other parts are placed at the body
    /// position plus the Start offset rotated by the body's local rotation.
    /// </summary>
    public void SetPartToOriginalPositionRotationRelativeToBody(){
		if (bodyPartType == BodyPartType.Body){
			return;
		}

        GameObject bodyGO = bossScript.body.gameObject;
        // For example, with an offset of (1,0,0) and a body turned 90 degrees about z, the part
        // lands at body position plus (0,1,0).
        Vector3 newPosition = bodyGO.transform.position + bodyGO.transform.localRotation * partOriginalPositionRelativeToBody;
        SetBodyPartPosition(newPosition);

        SetBodyPartRotation(bodyGO.transform.localRotation.eulerAngles + partOriginalRotationRelativeToBody);
    }
    public void SetPartToOriginalPositionRotationRelativeToHead()
    {
        if (bodyPartType == BodyPartType.Body)
        {
            return;
        }

        GameObject headGO = bossScript.head.gameObject;
        Vector3 newPosition = headGO.transform.position + headGO.transform.localRotation * partOriginalPositionRelativeToHead;
        SetBodyPartPosition(newPosition);
        SetBodyPartRotation(headGO.transform.localRotation.eulerAngles + partOriginalRotationRelativeToHead);
    }
    /// <summary>
    /// Hides only the sprite container; physics, the collider and boundary checks stay active.
    /// </summary>
    public virtual void ToggleBodyPartVisibility(bool isVisible)
    {
        spritesContainer.SetActive(isVisible);
    }

    /// <summary>
    /// Frees the joint on x, y and z rotation so the part can fly loose, and enables its collider;
    /// the torso, an already severed part and a part without a ConfigurableJoint are ignored.
    /// </summary>
    public virtual void SeverBodyPart()
    {
        if (bodyPartSevered)
        {
            return;
        }
        if (bodyPartType == BodyPartType.Body)
        {
            return;
        }

        ConfigurableJoint cj = GetComponent<ConfigurableJoint>();

        if (cj == null)
            return;

        // Only these three axes are changed, so z movement and x/y rotation keep whatever the
        // joint had.
        cj.xMotion = ConfigurableJointMotion.Free;
        cj.yMotion = ConfigurableJointMotion.Free;
        cj.angularZMotion = ConfigurableJointMotion.Free;

        // The severed part needs its own collider to keep colliding once the joint no longer holds
        // it.
        cj.gameObject.GetComponent<Collider>().enabled = true;

        bossScript.StartBossDrasticEffect();

        bodyPartSevered = true;
    }

    /// <summary>
    /// Locks x and y again and sets z rotation back to Limited, then stops the boss effect that
    /// severing started; it needs the ConfigurableJoint that SeverBodyPart required.
    /// </summary>
    public virtual void ReconnectBodyPart()
    {
        if (!bodyPartSevered)
        {
            return;
        }
        if (bodyPartType == BodyPartType.Body)
        {
            return;
        }

        ConfigurableJoint cj = GetComponent<ConfigurableJoint>();

        cj.xMotion = ConfigurableJointMotion.Locked;
        cj.yMotion = ConfigurableJointMotion.Locked;
        cj.angularZMotion = ConfigurableJointMotion.Limited;

        bossScript.StopBossDrasticEffect();

        bodyPartSevered = false;

    }

    /// <summary>
    /// Adds the object to attachedGameObjects, so healing can fade or destroy it, and parents it to
    /// spritesContainer so it moves with the part's sprites.
    /// </summary>
    public virtual void AttachGameObject(GameObject attachGO, bool useMask = false)
    {
        if (attachedGameObjects == null)
        {
            attachedGameObjects = new List<GameObject>();
        }
        attachedGameObjects.Add(attachGO);

        if (spritesContainer != null)
        {
            attachGO.transform.parent = spritesContainer.transform;
        }

            // The MaskedByBoss layer is set only when asked for and when the game controller has
            // not disabled the mask buffer.
            if (useMask && !Singleton<GameController>.instance.disableMaskBuffer)
            {
                attachGO.layer = LayerMask.NameToLayer("MaskedByBoss");
            }
    }

    /// <summary>
    /// The boss owns bullet-hole handling; this part passes only its type and the hit position.
    /// </summary>
    public virtual void AddBulletHole(Vector3 attackedPos) {
            bossScript.AddBulletHole(bodyPartType, attackedPos);
    }

	/// <summary>
	/// Lazy lookup as in AddForce; a GameObject without a Rigidbody makes this a no-op.
	/// </summary>
	public void ToggleRigidBodyKinematic(bool isKinematic){
		if (myRigidBody == null){
			myRigidBody = GetComponent<Rigidbody>();
		}
		
		if (myRigidBody != null){
			myRigidBody.isKinematic = isKinematic;
		}
	}

    /// <summary>
    /// Keeps the container's current z, so only x and y of newPosition take effect and sprite depth
    /// is kept.
    /// </summary>
    public virtual void SetBodyPartSpritesPosition(Vector3 newPosition){
        newPosition.z = spritesContainer.transform.localPosition.z;

        spritesContainer.transform.localPosition = newPosition;
    }
    public void SetBodyPartSpritesPositionOverTime(Vector3 newPosition, float time)
    {
        StopCoroutine("SetBodyPartSpritesPositionOverTimeCoroutine");
        StartCoroutine(SetBodyPartSpritesPositionOverTimeCoroutine(newPosition, time));
    }
    /// <summary>
    /// Moves the container in a straight line from its current position; with time 1 and frames of
    /// 0.25 s it steps 25%, 50%, 75%, 100% of the way.
    /// </summary>
    protected IEnumerator SetBodyPartSpritesPositionOverTimeCoroutine(Vector3 newPosition, float time)
    {
        Vector3 startPosition = spritesContainer.transform.localPosition;
        Vector3 positionDifference = newPosition - startPosition;

        float timer = 0;
        // A zero difference skips the whole tween, including the final set.
        if (positionDifference.sqrMagnitude > 0)
        {
            while (timer < time)
            {
                timer += Time.deltaTime;

                SetBodyPartSpritesPosition(startPosition + (timer / time) * (positionDifference));

                yield return null;
            }

            // Puts the container exactly on the target, because the accumulated timer seldom lands
            // exactly on time; a time of zero or less skips the loop and jumps straight here.
            SetBodyPartSpritesPosition(newPosition);
        }
    }

    public void AddToBodyPartSpritesPosition(Vector3 amountToAddBy)
    {
        SetBodyPartSpritesPosition(spritesContainer.transform.localPosition + amountToAddBy);
    }

    /// <summary>
    /// Keeps z from transform.position.z and writes x and y to localPosition.
    /// </summary>
    public virtual void SetBodyPartPosition(Vector3 newPosition){
        newPosition.z = transform.position.z;

		transform.localPosition = newPosition;
    }
    public void SetBodyPartPositionOverTime(Vector3 newPosition, float time)
    {
        StopCoroutine("SetBodyPartPositionOverTimeCoroutine");
        StartCoroutine(SetBodyPartPositionOverTimeCoroutine(newPosition, time));
    }
    protected IEnumerator SetBodyPartPositionOverTimeCoroutine(Vector3 newPosition, float time)
    {
        Vector3 startPosition = transform.localPosition;
        Vector3 positionDifference = newPosition - startPosition;

        float timer = 0;
        if (positionDifference.magnitude > 0)
        {
            while (timer < time)
            {
                timer += Time.deltaTime;

                SetBodyPartPosition(startPosition + (timer / time) * (positionDifference));

                yield return null;
            }

            SetBodyPartPosition(newPosition);
        }
    }

    public void AddToBodyPartPosition(Vector3 amountToAddBy)
    {
        SetBodyPartPosition(transform.localPosition + amountToAddBy);
    }

    public virtual void SetBodyPartSpritesRotation(Vector3 newRotation) {
        spritesContainer.transform.localRotation = Quaternion.Euler(newRotation);
    }
    public void SetBodyPartSpritesRotationOverTime(Vector3 newRotation, float time)
    {
        StopCoroutine("SetBodyPartSpritesRotationOverTimeCoroutine");
        StartCoroutine(SetBodyPartSpritesRotationOverTimeCoroutine(newRotation, time));
    }
    /// <summary>
    /// Tweens the container's Euler angles linearly toward newRotation.
    /// </summary>
    protected IEnumerator SetBodyPartSpritesRotationOverTimeCoroutine(Vector3 newRotation, float time)
    {
        Vector3 startRotation = spritesContainer.transform.localRotation.eulerAngles;
        Vector3 positionDifference = newRotation - startRotation;

        // Wraps only large negative z turns; for example, going from 350 to 10 degrees gives -340,
        // which becomes +20, so the sprite turns 20 degrees the short way.
        if (positionDifference.z < -180.0f)
        {
            positionDifference.z += 360.0f;
        }
        
        float timer = 0;
        if (positionDifference.sqrMagnitude > 0)
        {
            while (timer < time)
            {
                timer += Time.deltaTime;

                SetBodyPartSpritesRotation(startRotation + (timer / time) * (positionDifference));

                yield return null;
            }

            SetBodyPartSpritesRotation(newRotation);
        }
    }

    /// <summary>
    /// Read-modify-write on Euler angles, so the result depends on how Unity returns the current
    /// angles (0 to 360).
    /// </summary>
    public void AddToBodyPartSpritesRotation(Vector3 amountToAddBy)
    {
        SetBodyPartSpritesRotation(spritesContainer.transform.localRotation.eulerAngles + amountToAddBy);
    }

    public virtual void SetBodyPartRotation(Vector3 newRotation){
		transform.localRotation = Quaternion.Euler(newRotation);
    }
    public void SetBodyPartRotationOverTime(Vector3 newRotation, float time)
    {
        StopCoroutine("SetBodyPartRotationOverTimeCoroutine");
        StartCoroutine(SetBodyPartRotationOverTimeCoroutine(newRotation, time));
    }
    protected IEnumerator SetBodyPartRotationOverTimeCoroutine(Vector3 newRotation, float time)
    {
        Vector3 startRotation = transform.localRotation.eulerAngles;
        Vector3 positionDifference = newRotation - startRotation;

        if (positionDifference.z < -180.0f)
        {
            positionDifference.z += 360.0f;
        }
        
        float timer = 0;
        if (positionDifference.magnitude > 0)
        {
            while (timer < time)
            {
                timer += Time.deltaTime;

                SetBodyPartRotation(startRotation + (timer / time) * (positionDifference));

                yield return null;
            }

            SetBodyPartRotation(newRotation);
        }
    }

    public void AddToBodyPartRotation(Vector3 amountToAddBy)
    {
        SetBodyPartRotation(transform.localRotation.eulerAngles + amountToAddBy);
    }

    public virtual void SetBodyPartSpritesScale(Vector3 newScale){
        spritesContainer.transform.localScale = newScale;
        
    }
    public void SetBodyPartSpritesScaleOverTime(Vector3 newScale, float time)
    {
        StopCoroutine("SetBodyPartSpritesScaleOverTimeCoroutine");
        StartCoroutine(SetBodyPartSpritesScaleOverTimeCoroutine(newScale, time));
    }
    protected IEnumerator SetBodyPartSpritesScaleOverTimeCoroutine(Vector3 newScale, float time)
    {
        Vector3 startScale = spritesContainer.transform.localScale;
        Vector3 scaleDifference = newScale - startScale;

        float timer = 0;
        if (scaleDifference.sqrMagnitude > 0)
        {
            while (timer < time)
            {
                timer += Time.deltaTime;

                SetBodyPartSpritesScale(startScale + (timer / time) * (scaleDifference));

                yield return null;
            }

            SetBodyPartSpritesScale(newScale);
        }
    }

    public void AddToBodyPartSpritesScale(Vector3 amountToAddBy)
    {
        SetBodyPartSpritesScale(spritesContainer.transform.localScale + amountToAddBy);
    }

    /// <summary>
    /// The base version leaves the transform unchanged, so HealNow and the scale tween do nothing
    /// to the part's own scale unless a derived part overrides this.
    /// </summary>
    public virtual void SetBodyPartScale(Vector3 newScale)
    {
    }
    public void SetBodyPartScaleOverTime(Vector3 newScale, float time)
    {
        StopCoroutine("SetBodyPartScaleOverTimeCoroutine");
        StartCoroutine(SetBodyPartScaleOverTimeCoroutine(newScale, time));
    }
    protected IEnumerator SetBodyPartScaleOverTimeCoroutine(Vector3 newScale, float time)
    {
        Vector3 startScale = transform.localScale;
        Vector3 scaleDifference = newScale - startScale;

        float timer = 0;
        if (scaleDifference.magnitude > 0)
        {
            while (timer < time)
            {
                timer += Time.deltaTime;

                SetBodyPartScale(startScale + (timer / time) * (scaleDifference));

                yield return null;
            }

            SetBodyPartScale(newScale);
        }
    }

    public void AddToBodyPartScale(Vector3 amountToAddBy)
    {
        SetBodyPartScale(transform.localScale + amountToAddBy);
    }

    /// <summary>
    /// Writes the colour to the clothes LWF factory's "_Color" material property and to the tk2d
    /// clothes sprite, whichever exist.
    /// </summary>
    public virtual void SetClothesColor(Color color){

        Factory LWFFactory = GetClothesLWFFactory();
        if (LWFFactory != null)
        {
            LWFFactory.SetMaterialProperty("_Color", color);
        }

        if (clothesSprite != null){
			clothesSprite.color = color;
		}
    }
    public void SetClothesColorOverTime(Color color, float time)
    {
        StopCoroutine("SetClothesColorOverTimeCoroutine");
        StartCoroutine(SetClothesColorOverTimeCoroutine(color, time));
    }
    /// <summary>
    /// Tweens the LWF clothes first, then the tk2d sprite, in the same coroutine, so both fades run
    /// one after the other, not together.
    /// </summary>
    protected IEnumerator SetClothesColorOverTimeCoroutine(Color color, float time)
    {
        if (clothesLWFSprite != null)
        {
            Color startColor = color;
            Factory LWFFactory = GetClothesLWFFactory();
            if (LWFFactory != null && LWFFactory.MaterialPropertyDefined("_Color"))
            {
                // The start colour is taken from the factory property if it has been defined,
                // otherwise from the renderer material; if neither exists the start equals the
                // target and nothing is tweened.
                startColor = (Color)LWFFactory.GetMaterialProperty("_Color");
            }
            else
            {
                Material material = GetClothesLWFMaterial();
                if (material != null)
                {
                    startColor = material.GetColor("_Color");
                }
            }
            // Works on Vector4 so colours can be scaled and added component-wise, alpha included.
            Vector4 colorDifference = color - startColor;

            float timer = 0;
            if (colorDifference.magnitude > 0)
            {
                while (timer < time)
                {
                    timer += Time.deltaTime;

                    SetClothesColor((Vector4)startColor + (timer / time) * (colorDifference));
                    yield return null;
                }
                SetClothesColor(color);
            }
        }
        // When the LWF block has run, each SetClothesColor call also set clothesSprite.color, so
        // here the difference is zero and this block does nothing; it tweens only when no LWF
        // tween happened.
        if (clothesSprite != null)
        {
            Color startColor = clothesSprite.color;
            Vector4 colorDifference = color - startColor;

            float timer = 0;
            if (colorDifference.magnitude > 0)
            {
                while (timer < time)
                {
                    timer += Time.deltaTime;

                    SetClothesColor((Vector4)startColor + (timer / time) * (colorDifference));
                    yield return null;
                }
                SetClothesColor(color);
            }
        }
    }

    /// <summary>
    /// Subtracts component-wise, alpha included; for example, white minus (0.1,0.1,0.1,0) gives
    /// (0.9,0.9,0.9,1).
    /// </summary>
    public void SubtractFromClothesColor(Color amountToSubtractBy)
    {
        Factory LWFFactory = GetClothesLWFFactory();
        if (LWFFactory != null && LWFFactory.MaterialPropertyDefined("_Color"))
        {
            Color color = (Color)LWFFactory.GetMaterialProperty("_Color");
            SetClothesColor(color - amountToSubtractBy);
        }
        else
        {
            Material material = GetClothesLWFMaterial();
            if (material != null)
            {
                Color color = material.GetColor("_Color");
                SetClothesColor(color - amountToSubtractBy);
            }
        }
        
        // SetClothesColor writes both targets, so when an LWF factory and a tk2d sprite both exist
        // this second call, based on the sprite's colour, decides the final colour of both.
        if (clothesSprite != null)
        {
            SetClothesColor(clothesSprite.color - amountToSubtractBy);
        }
    }

    /// <summary>
    /// Like SetClothesColor but for skin; a missing skin factory is logged as a warning every time
    /// this is called.
    /// </summary>
    public void SetSkinColor(Color color){
        Factory LWFFactory = GetSkinLWFFactory();
        if (LWFFactory != null)
        {
            LWFFactory.SetMaterialProperty("_Color", color);
        }
        else
        {
            // Parts without an LWF skin log this on every call, including each frame of a skin
            // tween.
            Debug.LogWarning("Setting skin color, skin factory null");
        }

        if (skinSprite != null){
			skinSprite.color = color;
		}
    }
    public void SetSkinColorOverTime(Color color, float time)
    {
        StopCoroutine("SetSkinColorOverTimeCoroutine");
        StartCoroutine(SetSkinColorOverTimeCoroutine(color, time));
    }
    /// <summary>
    /// Same two-stage tween as SetClothesColorOverTimeCoroutine, for skin.
    /// </summary>
    protected IEnumerator SetSkinColorOverTimeCoroutine(Color color, float time)
    {
        if (skinLWFSprite != null)
        {
            Color startColor = color;
            Factory LWFFactory = GetSkinLWFFactory();
            if (LWFFactory != null && LWFFactory.MaterialPropertyDefined("_Color"))
            {
                startColor = (Color)LWFFactory.GetMaterialProperty("_Color");
            }
            else
            {
                Material material = GetSkinLWFMaterial();
                if (material != null)
                {
                    startColor = material.GetColor("_Color");
                }
            }
            Vector4 colorDifference = color - startColor;

            float timer = 0;
            if (colorDifference.magnitude > 0)
            {
                while (timer < time)
                {
                    timer += Time.deltaTime;

                    SetSkinColor((Vector4)startColor + (timer / time) * (colorDifference));
                    yield return null;
                }
                SetSkinColor(color);
            }
        }
        // Usually finds zero difference after the LWF block, because SetSkinColor also wrote
        // skinSprite.color.
        if (skinSprite != null)
        {
            Color startColor = skinSprite.color;
            Vector4 colorDifference = color - startColor;

            float timer = 0;
            if (colorDifference.magnitude > 0)
            {
                while (timer < time)
                {
                    timer += Time.deltaTime;

                    SetSkinColor((Vector4)startColor + (timer / time) * (colorDifference));
                    yield return null;
                }
                SetSkinColor(color);
            }
        }
    }

    /// <summary>
    /// Same as SubtractFromClothesColor for skin; when both a factory and a tk2d skin sprite exist,
    /// the sprite-based call runs last and decides the final colour.
    /// </summary>
    public void SubtractFromSkinColor(Color amountToSubtractBy)
    {
        Factory LWFFactory = GetSkinLWFFactory();
        if (LWFFactory != null && LWFFactory.MaterialPropertyDefined("_Color"))
        {
            Color color = (Color)LWFFactory.GetMaterialProperty("_Color");
            SetSkinColor(color - amountToSubtractBy);
        }
        else
        {
            Material material = GetSkinLWFMaterial();
            if (material != null)
            {
                Color color = material.GetColor("_Color");
                SetSkinColor(color - amountToSubtractBy);
            }
            else
            {
                Debug.LogWarning("Coloring skin, skin material null");
            }
        }

        if (skinSprite != null)
        {
            SetSkinColor(skinSprite.color - amountToSubtractBy);
        }
    }

    protected virtual void Update () {
    }

    /// <summary>
    /// Returns null when the clothes are not a tk2d sprite or the sprite has no RipHelperScript.
    /// </summary>
    public RipHelperScript GetRipHelper()
    {
        RipHelperScript ripHelper = null;
        if (clothesSprite != null)
        {
            ripHelper = clothesSprite.gameObject.GetComponent<RipHelperScript>();
        }
        return ripHelper;
    }
    /// <summary>
    /// Returns null when there is no clothes LWF sprite or it has no RipHelperScriptLWF.
    /// </summary>
    public RipHelperScriptLWF GetRipHelperLWF()
    {
        RipHelperScriptLWF ripHelper = null;
        if (clothesLWFSprite != null)
        {
            ripHelper = clothesLWFSprite.gameObject.GetComponent<RipHelperScriptLWF>();
        }
        return ripHelper;
    }

	/// <summary>
	/// Gives the tk2d skin sprite a new material using the named tk2d shader while keeping its
	/// texture; does nothing when the mask buffer is disabled or there is no skin sprite.
	/// </summary>
	public void SetStencilShader(){
		if (!Singleton<GameController>.instance.disableMaskBuffer) {
				Material ATIStencil = new Material (Shader.Find ("tk2d Custom/BlendVertexColorZDepth"));
				if (skinSprite != null) {
					ATIStencil.mainTexture = skinSprite.GetComponent<MeshRenderer> ().material.mainTexture;
					skinSprite.GetComponent<MeshRenderer> ().material = ATIStencil;
				}
		}
	}

    /// <summary>
    /// Called every 2 s through InvokeRepeating on the torso only; it skips inactive parts and
    /// parts whose bossScript is not yet set.
    /// </summary>
    private void CheckBoundary()
    {
        if (gameObject.activeInHierarchy && bossScript != null)
        {
            Vector3 pos = transform.position;

            // Tests each axis on its own, so (19,19) stays in bounds while (20,0) trips.
            if (Mathf.Abs(pos.x) >= MAX_DISTANCE || Mathf.Abs(pos.y) >= MAX_DISTANCE)
            {
                // No reset or destroy happens while the boss has stopOtherPin set or has been
                // moved forward.
                if (!bossScript.stopOtherPin && !bossScript.IsBossMovedForward())
                {
                    // A non-regular boss is destroyed only while this part still has a parent.
                    if (isRegularBoss)
                    {
                        Singleton<BossController>.instance.ResetBoss(bossScript.ownerPlayerID);
                    }
                    else
                    {
                        if (transform.parent != null)
                        {
                            Destroy(bossScript.gameObject);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called every 2 s on every part but the torso; it does not act at once but starts a
    /// confirming check half a second later.
    /// </summary>
    private void CheckLimbBoundary()
    {
        if (gameObject.activeInHierarchy && bossScript != null)
        {
            if (!bossScript.stopOtherPin && !bossScript.IsBossMovedForward())
            {
                Vector3 thisPos = gameObject.transform.position;
                Vector3 bodyPos = bossScript.body.transform.position;

                // Squared distance, which avoids a square root; see MAX_LIMB_DISTANCE for the
                // distance it stands for.
                float sqrDist = (bodyPos - thisPos).sqrMagnitude;
                if (sqrDist > MAX_LIMB_DISTANCE)
                {
                    // The later check repeats the test, so a limb that is only briefly too far
                    // from the body after a hit does not reset the boss.
                    StartCoroutine(CheckBoundaryDelayed());
                }
            }
        }
    }

    /// <summary>
    /// Runs 0.5 s after CheckLimbBoundary and acts only if the limb is still too far and the boss
    /// conditions still allow it, with the same reset-or-destroy choice as CheckBoundary.
    /// </summary>
    IEnumerator CheckBoundaryDelayed()
    {
        yield return new WaitForSeconds(0.5f);

        // The conditions are read again because they may have changed during the wait.
        if (!bossScript.stopOtherPin && !bossScript.IsBossMovedForward())
        {
            Vector3 thisPos = gameObject.transform.position;
            Vector3 bodyPos = bossScript.body.transform.position;

            float sqrDist = (bodyPos - thisPos).sqrMagnitude;
            if (sqrDist > MAX_LIMB_DISTANCE)
            {
                if (isRegularBoss)
                {
                    Singleton<BossController>.instance.ResetBoss(bossScript.ownerPlayerID);
                }
                else
                {
                    if (transform.parent != null)
                    {
                        Destroy(bossScript.gameObject);
                    }
                }
            }
        }
    }

}
