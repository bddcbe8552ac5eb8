/*
 * Holds one blood option's price, payment currency and lock state. After construction only the
 * lock state can change, through SetToUnlocked and SetToLocked.
 */
using UnityEngine;

public class BloodCustomizationInfo
{
    public BloodCustomizationInfo(BloodID bloodID, int cost, CustomizationUnlockType unlockType, bool unlocked)
    {
        this.bloodID = bloodID;
        this.unlockPrice = cost;
        this.unlockType = unlockType;
        this.isUnlocked = unlocked;
    }

    public BloodID bloodID { get; private set; }
    public int unlockPrice { get; private set; }
    public bool isUnlocked { get; private set; }
    public CustomizationUnlockType unlockType { get; private set; }

    public void SetToUnlocked()
    {
        isUnlocked = true;
    }

    public void SetToLocked()
    {
        isUnlocked = false;
    }
}
