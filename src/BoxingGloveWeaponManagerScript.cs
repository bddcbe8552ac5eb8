/*
 * Runs a punch-combo game for the boxing glove weapon. Awake gathers six inspector-set sequences,
 * and ChooseNewCombo picks one that differs from the previous pick and animates its arrows into
 * the slot sprites. Each ordinary glove that hits the boss reports its Punch through AddCombo.
 * CheckCombo then checks that punch against the sequence at the same position, turning the slot
 * blue on a match and resetting everything on a miss. A full match runs the finisher for that
 * sequence index, which spawns enlarged gloves around the boss through CreateBoxingWeapon with
 * screenShake true, so those gloves shake the camera instead of feeding the combo. Slow touch
 * releases are pushed at least 2.5 units sideways from the boss body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoxingGloveWeaponManagerScript : WeaponManager
{
    /// <summary>
    /// The list order must match the cases in PerformCurrentFinisher: the sequence at index 0
    /// triggers the hammer, index 5 the containment finisher.
    /// </summary>
    private List<List<int>> sequences;

    /// <summary>
    /// One slot per sequence position. ClearCombo indexes each sequence by slot and ChooseNewCombo
    /// indexes slots by sequence position, so every sequence needs exactly slots.Length entries.
    /// </summary>
    public tk2dSprite[] slots;

    public string arrowRed;

    public string arrowBlue;

    /// <summary>
    /// This starts at 0 and ChooseNewCombo rejects the current index, so the first combo chosen is
    /// never sequence 0.
    /// </summary>
    private int currentSequenceIndex;

    public List<int> boxingSequence1 = new List<int>();

    public List<int> boxingSequence2 = new List<int>();

    public List<int> boxingSequence3 = new List<int>();

    public List<int> boxingSequence4 = new List<int>();

    public List<int> boxingSequence5 = new List<int>();

    public List<int> boxingSequence6 = new List<int>();

    /// <summary>
    /// Punches landed in the current attempt, as the int value of each Punch, compared position by
    /// position with the active sequence.
    /// </summary>
    private List<int> currentCombo;

    private BossScript targetBoss;

    private GameObject specialAttack;

    public Vector3 comboPos;

    /// <summary>
    /// Detached from its parent in Awake, so it must be destroyed explicitly in OnDestroy.
    /// </summary>
    public GameObject comboList;

    protected override void Awake()
    {
        base.Awake();
        this.sequences = new List<List<int>>
        {
            this.boxingSequence1,
            this.boxingSequence2,
            this.boxingSequence3,
            this.boxingSequence4,
            this.boxingSequence5,
            this.boxingSequence6
        };
        this.currentCombo = new List<int>();
        this.targetBoss = Singleton<BossController>.instance.GetLocalBoss();
        // Unparenting keeps the combo display at a fixed world position whatever the manager's
        // transform does.
        this.comboList.transform.parent = null;
        if (GameModel.IsIPad())
        {
            // The display sits slightly higher on iPad (y 3.3) than elsewhere (y 3.2).
            this.comboList.transform.position = new Vector3(0f, 3.3f);
        }
        else
        {
            this.comboList.transform.position = new Vector3(0f, 3.2f);
        }
        // This runs after sequences and currentCombo exist, because ChooseNewCombo reads both.
        this.ChooseNewCombo();
    }

    public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
    {
        Vector3 position2 = position;
        // Only a touch release is adjusted; other touch phases pass through unchanged.
        if (touchType == TouchType.Ended)
        {
            if (this.targetBoss == null)
            {
                this.targetBoss = Singleton<BossController>.instance.GetLocalBoss();
            }
            Vector3 touchVelocity = Singleton<TouchController>.instance.GetTouchVelocity(touchIndex);
            // A slow release counts as a tap. Its x is then moved at least 2.5 units away from the
            // boss body on the side the touch was on. With the boss at x 10, a touch at 9 becomes
            // 7.5, a touch at 6 is kept, and a touch at exactly 10 falls to the right branch and
            // becomes 12.5.
            if (touchVelocity.magnitude <= AUTO_AIM_THRESHOLD)
            {
                if (this.targetBoss.body.transform.position.x > position.x)
                {
                    if (this.targetBoss.body.transform.position.x - position.x < 2.5f)
                    {
                        position2 = new Vector3(this.targetBoss.body.transform.position.x - 2.5f, position.y, position.z);
                    }
                    else
                    {
                        position2 = position;
                    }
                }
                else if (this.targetBoss.body.transform.position.x <= position.x)
                {
                    if (position.x - this.targetBoss.body.transform.position.x < 2.5f)
                    {
                        position2 = new Vector3(this.targetBoss.body.transform.position.x + 2.5f, position.y, position.z);
                    }
                    else
                    {
                        position2 = position;
                    }
                }
            }
        }
        base.TouchAction(touchedObject, touchIndex, touchType, position2);
    }

    public void AddCombo(Punch p)
    {
        // The punch is added first, so CheckCombo sees it as the newest entry.
        this.currentCombo.Add((int)p);
        if (this.CheckCombo())
        {
            this.PerformCurrentFinisher();
            this.ChooseNewCombo();
        }
    }

    private void PerformHammerCombo()
    {
        // Spawns one glove 12 units above the head, turned 180 degrees so it faces down.
        BoxingGloveWeaponScript boxingGloveWeaponScript = this.CreateBoxingWeapon(this.targetBoss.head.transform.position + Vector3.up * 12f, Quaternion.identity * Quaternion.AngleAxis(180f, Vector3.forward), true);
        if (boxingGloveWeaponScript == null)
        {
            return;
        }
        Rigidbody component = boxingGloveWeaponScript.GetComponent<Rigidbody>();
        if (component != null)
        {
            // Speed is launchForceMultiplier, raised to minimumLaunchForce if smaller.
            // VelocityChange ignores mass.
            Vector3 vector = Vector3.down * this.launchForceMultiplier;
            vector = ((vector.magnitude >= this.minimumLaunchForce) ? vector : (vector.normalized * this.minimumLaunchForce));
            component.AddForce(vector, ForceMode.VelocityChange);
            // Random spin is added only when at least one torque bound is nonzero.
            if (this.torqueOnLaunchMax != 0f || this.torqueOnLaunchMin != 0f)
            {
                component.AddTorque(0f, 0f, UnityEngine.Random.Range(this.torqueOnLaunchMin, this.torqueOnLaunchMax), ForceMode.VelocityChange);
            }
        }
        boxingGloveWeaponScript.transform.localScale *= 3f;
        this.currentCombo.Clear();
    }

    private void PerformHookCombo()
    {
        // Spawns one glove 12 units right of the head, turned 90 degrees, and launches it left at
        // half the multiplier. It is scaled five times instead of three.
        BoxingGloveWeaponScript boxingGloveWeaponScript = this.CreateBoxingWeapon(this.targetBoss.head.transform.position + Vector3.right * 12f, Quaternion.identity * Quaternion.AngleAxis(90f, Vector3.forward), true);
        if (boxingGloveWeaponScript == null)
        {
            return;
        }
        Rigidbody component = boxingGloveWeaponScript.GetComponent<Rigidbody>();
        if (component != null)
        {
            Vector3 vector = Vector3.left * this.launchForceMultiplier / 2f;
            vector = ((vector.magnitude >= this.minimumLaunchForce) ? vector : (vector.normalized * this.minimumLaunchForce));
            component.AddForce(vector, ForceMode.VelocityChange);
            if (this.torqueOnLaunchMax != 0f || this.torqueOnLaunchMin != 0f)
            {
                component.AddTorque(0f, 0f, UnityEngine.Random.Range(this.torqueOnLaunchMin, this.torqueOnLaunchMax), ForceMode.VelocityChange);
            }
        }
        boxingGloveWeaponScript.transform.localScale *= 5f;
        this.currentCombo.Clear();
    }

    private void PerformFlurryCombo()
    {
        // Spawns three gloves at random points 6 to 14 units from the head in its upper
        // half-circle (0 to 180 degrees). Each glove is rotated 90 degrees past its spawn angle.
        for (int i = 0; i < 3; i++)
        {
            float f = UnityEngine.Random.Range(0f, 180f);
            Vector3 vector = Quaternion.AngleAxis(f, Vector3.forward) * Vector3.right * UnityEngine.Random.Range(6f, 14f);
            f += 90f;
            if (f >= 360f)
            {
                f -= 360f;
            }
            BoxingGloveWeaponScript boxingGloveWeaponScript = this.CreateBoxingWeapon(this.targetBoss.head.transform.position + vector, Quaternion.AngleAxis(f, Vector3.forward), true);
            if (boxingGloveWeaponScript == null)
            {
                continue;
            }
            Rigidbody component = boxingGloveWeaponScript.GetComponent<Rigidbody>();
            if (component != null)
            {
                // Negating the offset aims the launch back at the head. Speed is distance times
                // the multiplier, so a glove 12 units out flies twice as fast as one 6 units out.
                vector.Scale(new Vector3(-1f, -1f));
                Vector3 vector2 = vector * this.launchForceMultiplier;
                vector2 = ((vector2.magnitude >= this.minimumLaunchForce) ? vector2 : (vector2.normalized * this.minimumLaunchForce));
                component.AddForce(vector2, ForceMode.VelocityChange);
                if (this.torqueOnLaunchMax != 0f || this.torqueOnLaunchMin != 0f)
                {
                    component.AddTorque(0f, 0f, UnityEngine.Random.Range(this.torqueOnLaunchMin, this.torqueOnLaunchMax), ForceMode.VelocityChange);
                }
            }
            boxingGloveWeaponScript.transform.localScale *= 3f;
            this.currentCombo.Clear();
        }
    }

    private void PerformCrossCombo()
    {
        // Spawns four gloves 16 units from the head at 45, 135, 225 and 315 degrees.
        float num = 45f;
        for (int i = 0; i < 4; i++)
        {
            Vector3 vector = Quaternion.AngleAxis(num, Vector3.forward) * Vector3.right * 16f;
            // The angle advances before it is used as the rotation, so each glove is turned 90
            // degrees past its spawn angle: it spawns at 45 with rotation 135, and the last spawns
            // at 315 with 405 wrapped to 45.
            num += 90f;
            if (num >= 360f)
            {
                num -= 360f;
            }
            BoxingGloveWeaponScript boxingGloveWeaponScript = this.CreateBoxingWeapon(this.targetBoss.head.transform.position + vector, Quaternion.AngleAxis(num, Vector3.forward), true);
            if (boxingGloveWeaponScript == null)
            {
                continue;
            }
            Rigidbody component = boxingGloveWeaponScript.GetComponent<Rigidbody>();
            if (component != null)
            {
                vector.Scale(new Vector3(-1f, -1f));
                Vector3 vector2 = vector * this.launchForceMultiplier;
                vector2 = ((vector2.magnitude >= this.minimumLaunchForce) ? vector2 : (vector2.normalized * this.minimumLaunchForce));
                component.AddForce(vector2, ForceMode.VelocityChange);
                if (this.torqueOnLaunchMax != 0f || this.torqueOnLaunchMin != 0f)
                {
                    component.AddTorque(0f, 0f, UnityEngine.Random.Range(this.torqueOnLaunchMin, this.torqueOnLaunchMax), ForceMode.VelocityChange);
                }
            }
            boxingGloveWeaponScript.transform.localScale *= 3f;
            this.currentCombo.Clear();
        }
    }

    private void PerformWallCombo()
    {
        // Makes three pairs of gloves, 16 units left and right of the head, at heights -2, 2 and 6
        // (d3 rising by d2). Each glove is launched toward the opposite side.
        float d = 16f;
        float d2 = 4f;
        float d3 = -2f;
        for (int i = 0; i < 3; i++)
        {
            this.LaunchBigGlove(this.targetBoss.head.transform.position + Vector3.right * d + Vector3.up * d3, Quaternion.AngleAxis(90f, Vector3.forward), Vector3.left);
            this.LaunchBigGlove(this.targetBoss.head.transform.position - Vector3.right * d + Vector3.up * d3, Quaternion.AngleAxis(-90f, Vector3.forward), Vector3.right);
            d3 += d2;
        }
    }

    private void PerformContainmentCombo()
    {
        // This finisher uses the boss transform rather than the head. One glove comes from
        // above-right (4, 8) launched down, the other from below-left (-4, -8) launched up.
        this.LaunchBigGlove(this.targetBoss.transform.position + Vector3.right * 4f + Vector3.up * 8f, Quaternion.AngleAxis(180f, Vector3.forward), Vector3.down);
        this.LaunchBigGlove(this.targetBoss.transform.position - Vector3.right * 4f + Vector3.up * -8f, Quaternion.identity, Vector3.up);
    }

    public override void DeselectWeapon()
    {
        this.comboList.SetActive(false);
        base.DeselectWeapon();
    }

    public override void ReselectWeapon()
    {
        // Reselecting starts a fresh combo before the display is shown again.
        this.ChooseNewCombo();
        this.comboList.SetActive(true);
        base.ReselectWeapon();
    }

    public override void SelectWeapon()
    {
        this.comboList.SetActive(true);
        base.SelectWeapon();
    }

    protected override void OnDestroy()
    {
        // Needed because Awake unparented comboList, so it no longer goes away with this object.
        UnityEngine.Object.Destroy(this.comboList.gameObject);
        base.OnDestroy();
    }

    public override WeaponScript CreateWeapon(Vector3 spawnPos, Quaternion rotation)
    {
        // Normal throws come through here. Non-glove results are returned untouched.
        WeaponScript weaponScript = base.CreateWeapon(spawnPos, rotation);
        BoxingGloveWeaponScript boxingGloveWeaponScript = weaponScript as BoxingGloveWeaponScript;
        if (boxingGloveWeaponScript == null)
        {
            return weaponScript;
        }
        // Linking the manager lets this glove report hits and misses back to the combo.
        boxingGloveWeaponScript.SetWeaponManager(this);
        // A z angle above 180 counts as a right punch: a rotation of -90 reads as 270 and gives
        // RIGHT, while 90 gives LEFT.
        if (rotation.eulerAngles.z > 180f)
        {
            boxingGloveWeaponScript.direction = Punch.RIGHT;
        }
        else
        {
            boxingGloveWeaponScript.direction = Punch.LEFT;
        }
        return weaponScript;
    }

    public virtual BoxingGloveWeaponScript CreateBoxingWeapon(Vector3 spawnPos, Quaternion rotation, bool screenShake)
    {
        // A negative maximumCount means no cap. At the cap, creation is either refused with null
        // or the oldest active weapon is destroyed to make room.
        if (this.maximumCount[this.weaponLevel] >= 0 && this.allActiveWeapons.Count >= this.maximumCount[this.weaponLevel])
        {
            if (this.maxCountPreventsCreation)
            {
                return null;
            }
            if (this.allActiveWeapons[0] != null)
            {
                this.allActiveWeapons[0].DestroyWeapon();
            }
        }
        GameObject gameObject = null;
        BoxingGloveWeaponScript boxingGloveWeaponScript = null;
        // A pooled object is reused first. If the dequeued entry is null, a new one is
        // instantiated.
        if (this.recycleQueue.Count > 0)
        {
            RecycleObject recycleObject = this.recycleQueue.Dequeue();
            if (recycleObject != null)
            {
                gameObject = recycleObject.Get(spawnPos, rotation);
            }
        }
        if (gameObject == null)
        {
            gameObject = (UnityEngine.Object.Instantiate(this.weaponPrefab, spawnPos, rotation) as GameObject);
            if (gameObject != null)
            {
                RecycleObject component = gameObject.GetComponent<RecycleObject>();
                if (component != null)
                {
                    // New instances register the recycle handler so they can return to
                    // recycleQueue later.
                    component.Init(new Action<RecycleObject>(this.RecycleObjectsHandler));
                }
            }
            else
            {
                UnityEngine.Debug.LogError("Unable to instantiate <" + this.weaponPrefab + ">");
            }
        }
        if (gameObject != null)
        {
            boxingGloveWeaponScript = gameObject.GetComponent<BoxingGloveWeaponScript>();
            if (boxingGloveWeaponScript != null)
            {
                boxingGloveWeaponScript.InitWeapon(this.weaponLevel, this);
                boxingGloveWeaponScript.ApplyCustomization(this.currentCustomization);
                // The destroy handler is appended to any existing delegates rather than replacing
                // them.
                boxingGloveWeaponScript.destroyWeaponDelegate = (Action<WeaponScript>)Delegate.Combine(boxingGloveWeaponScript.destroyWeaponDelegate, new Action<WeaponScript>(this.WeaponDestroyHandler));
                this.allActiveWeapons.Add(boxingGloveWeaponScript);
                Singleton<WeaponController>.instance.RegisterWeapon(gameObject);
                // Gloves made here, which are all finisher gloves, get the flag that makes a hit
                // shake the camera instead of adding to the combo.
                boxingGloveWeaponScript.comboScreenShake = screenShake;
            }
            else
            {
                UnityEngine.Debug.LogError("Unable to find WeaponScript in <" + gameObject + ">");
            }
        }
        return boxingGloveWeaponScript;
    }

    private void LaunchBigGlove(Vector3 position, Quaternion rotation, Vector3 launchDirection)
    {
        // CreateBoxingWeapon can return null when the cap refuses creation; nothing is launched
        // then.
        BoxingGloveWeaponScript boxingGloveWeaponScript = this.CreateBoxingWeapon(position, rotation, true);
        if (boxingGloveWeaponScript == null)
        {
            return;
        }
        Rigidbody component = boxingGloveWeaponScript.GetComponent<Rigidbody>();
        if (component != null)
        {
            // Same speed rule as the other finishers: launchForceMultiplier along launchDirection,
            // at least minimumLaunchForce.
            Vector3 b = launchDirection * this.launchForceMultiplier;
            b = ((b.magnitude >= this.minimumLaunchForce) ? b : (b.normalized * this.minimumLaunchForce));
            component.AddForce(b, ForceMode.VelocityChange);
            if (this.torqueOnLaunchMax != 0f || this.torqueOnLaunchMin != 0f)
            {
                component.AddTorque(0f, 0f, UnityEngine.Random.Range(this.torqueOnLaunchMin, this.torqueOnLaunchMax), ForceMode.VelocityChange);
            }
        }
        boxingGloveWeaponScript.transform.localScale *= 3f;
        this.currentCombo.Clear();
    }

    private void PerformCurrentFinisher()
    {
        // Any index outside 0 to 5 falls back to the flurry.
        switch (this.currentSequenceIndex)
        {
            case 0:
                this.PerformHammerCombo();
                break;
            case 1:
                this.PerformHookCombo();
                break;
            case 2:
                this.PerformFlurryCombo();
                break;
            case 3:
                this.PerformCrossCombo();
                break;
            case 4:
                this.PerformWallCombo();
                break;
            case 5:
                this.PerformContainmentCombo();
                break;
            default:
                this.PerformFlurryCombo();
                break;
        }
    }

    public void ClearCombo()
    {
        // Stopping running animations first keeps an earlier grow or shrink from fighting the red
        // reset. ClearCombo runs on a miss and when an ordinary glove hits a wall or other
        // collider.
        base.StopAllCoroutines();
        for (int i = 0; i < this.slots.Length; i++)
        {
            base.StartCoroutine(this.ChangeComboSprite(this.slots[i], (Punch)this.sequences[this.currentSequenceIndex][i], this.arrowRed, false));
        }
        this.currentCombo.Clear();
    }

    private bool CheckCombo()
    {
        // Only the newest punch is checked, because earlier punches were each checked when they
        // were added.
        if (this.currentCombo.Count == 0)
        {
            return false;
        }
        if (this.currentCombo[this.currentCombo.Count - 1] == this.sequences[this.currentSequenceIndex][this.currentCombo.Count - 1])
        {
            // A sequence value of 0 draws a left arrow; any other value draws a right arrow.
            if (this.sequences[this.currentSequenceIndex][this.currentCombo.Count - 1] == 0)
            {
                base.StartCoroutine(this.ChangeComboSprite(this.slots[this.currentCombo.Count - 1], Punch.LEFT, this.arrowBlue, false));
            }
            else
            {
                base.StartCoroutine(this.ChangeComboSprite(this.slots[this.currentCombo.Count - 1], Punch.RIGHT, this.arrowBlue, false));
            }
            if (this.currentCombo.Count == this.sequences[this.currentSequenceIndex].Count)
            {
                // On completion the finisher runs for the completed index; AddCombo then chooses
                // a new combo.
                return true;
            }
            return false;
        }
        else
        {
            // A wrong punch wipes all progress, including itself, so the next attempt starts from
            // the first slot.
            this.ClearCombo();
            return false;
        }
    }

    public void ChooseNewCombo()
    {
        this.currentCombo.Clear();
        // Stopping slot animations before picking keeps old coroutines from overwriting the new
        // arrows.
        base.StopAllCoroutines();
        int num = UnityEngine.Random.Range(0, this.sequences.Count);
        // Rerolls until the index differs from the last one. This ends only because there are six
        // sequences.
        while (num == this.currentSequenceIndex)
        {
            num = UnityEngine.Random.Range(0, this.sequences.Count);
        }
        this.currentSequenceIndex = num;
        for (int i = 0; i < this.sequences[this.currentSequenceIndex].Count; i++)
        {
            if (this.sequences[this.currentSequenceIndex][i] == 0)
            {
                // Passing last as true delays the sprite swap to the peak of the pulse.
                base.StartCoroutine(this.ChangeComboSprite(this.slots[i], Punch.LEFT, this.arrowRed, true));
            }
            else
            {
                base.StartCoroutine(this.ChangeComboSprite(this.slots[i], Punch.RIGHT, this.arrowRed, true));
            }
        }
    }

    /// <summary>
    /// Points the slot right (identity) or left (180 degrees), then pulses it with scale 1 + 4·(t +
    /// 0.4)^3. The scale grows from about 1.26 until it reaches 1.75 at t + 0.4 ≈ 0.57, which takes
    /// about 0.17 s. It then swaps in the sprite and shrinks over about 0.57 s until t + 0.4
    /// reaches 0, and finally resets the scale to exactly 1.
    /// </summary>
    private IEnumerator ChangeComboSprite(tk2dSprite slot, Punch direction, string sprite, bool last = false)
    {
        if (direction == Punch.RIGHT)
        {
            slot.transform.rotation = Quaternion.identity;
        }
        else
        {
            slot.transform.rotation = Quaternion.AngleAxis(180f, Vector3.forward);
        }
        // When last is false, the sprite is set at the start and again at the peak.
        if (!last)
        {
            Utils.ChangeSprite(slot, sprite);
        }
        float growTime = 0f;
        float translation = 0.4f;
        float growRate = 4f;
        while ((growTime + translation) * (growTime + translation) * (growTime + translation) * growRate + 1f < 1.75f)
        {
            growTime += Time.deltaTime;
            slot.gameObject.transform.localScale = Vector3.one + Vector3.one * (growTime + translation) * (growTime + translation) * (growTime + translation) * growRate;
            yield return null;
        }
        Utils.ChangeSprite(slot, sprite);
        while (growTime + translation > 0f)
        {
            growTime -= Time.deltaTime;
            slot.gameObject.transform.localScale = Vector3.one + Vector3.one * (growTime + translation) * (growTime + translation) * (growTime + translation) * growRate;
            yield return null;
        }
        slot.transform.localScale = Vector3.one;
        yield break;
    }
}
