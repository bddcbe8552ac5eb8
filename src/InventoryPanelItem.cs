/*
 * One inventory tile: it shows a weapon part's sprite and owned count and, when clicked, hands its
 * part to the owning InventoryPanel's SelectedPart.
 */
using UnityEngine;

public class InventoryPanelItem : MonoBehaviour
{
    public tk2dSprite              itemSprite;
    public tk2dTextMesh            itemCountText;
    public GameObject              bracket;
    public tk2dUIItem              button;

    private WeaponPartID           weaponPartID;
    private int                    ownedCount;
    private InventoryPanel         inventoryPanel;

    private void Awake()
    {
        button.OnClick += this.ItemSelected;
    }

    /// <summary>
    /// Must be called before the tile is clicked, since ItemSelected uses the panel reference set
    /// here; the sprite name is "weaponPart" followed by the enum name.
    /// </summary>
    public void Initialize(WeaponPartID weaponPartID, InventoryPanel inventoryPanel)
    {
        this.weaponPartID = weaponPartID;
        itemSprite.SetSprite("weaponPart" + weaponPartID);
        
        this.UpdateCount();

        this.inventoryPanel = inventoryPanel;
    }

    public void UpdateCount()
    {
        ownedCount = Singleton<WeaponModel>.instance.GetWeaponPartCount(weaponPartID);
        itemCountText.text = ownedCount.ToString();
    }

    private void ItemSelected()
    {
        inventoryPanel.SelectedPart(weaponPartID);
    }
}
