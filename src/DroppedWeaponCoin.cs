/*
 * Handles gold carried by a weapon. Initialize ignores startingPosition: it stores the count, sets
 * both timers to 1000 and adds the coin to the shared DroppedItem list. A touch only reaches the
 * base collection logic once the weapon has collided.
 */
using UnityEngine;

public class DroppedWeaponCoin : DroppedCoin
{
    public CoinWeaponScript coinWeapon;
    public TouchableObject touchScript;

    protected override float maxX
    {
        get { return 0.0f; }
    }

    protected override float minX
    {
        get { return 0.0f; }
    }

    protected override float maxY
    {
        get { return 0.0f; }
    }

    protected override float minY
    {
        get { return 0.0f; }
    }

    public override void Initialize(Vector3 startingPosition, int containedCount)
    {
        this.containedCount = containedCount;
        autoCollectTimer = 1000;
        forceCollectTimer = 1000;

        DroppedItem.allDroppedItems.Add(this);
    }

    protected override void ItemCollected()
    {
        Singleton<PlayerModel>.instance.AddGold(containedCount);
        Singleton<HUD>.instance.PulseCoinIcon();
        // Collection adds containedCount to the player's gold and pulses the HUD coin icon, then
        // asks the weapon to destroy itself as collected.
        coinWeapon.DestroyCollectedWeapon();
    }

    private void TouchHandler(int touchIndex, TouchType touchType, Vector3 position)
    {
        // Only the end of a touch counts, so taps register on release.
        if (touchType == TouchType.Ended)
        {
            ItemTouched(position);
        }
    }

    public override void ItemTouched(Vector3 touchPosition)
    {
        // Touches made before the weapon has collided are dropped without reaching the base class.
        if (coinWeapon.hasCollided)
            base.ItemTouched(touchPosition);
    }
    
    public void OnDestroyCoin()
    {
        // Clears the collecting flag and turns on gravity, so the coin then falls under physics.
        collecting = false;
        rigidBody.useGravity = true;
    }
}
