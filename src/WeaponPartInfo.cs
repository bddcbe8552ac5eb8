/*
 * Holds one craftable weapon part's ID, diamond cost, sell price, count and drop chance. The
 * JoeBadge part takes its diamond cost from server settings, and count changes are passed on to
 * WeaponModel.
 */
using UnityEngine;

//************************************
// This class acts as a App Model for what weapon Parts users can craft.
public class WeaponPartInfo
{
    public WeaponPartInfo(WeaponPartID iWeaponPartID,int iCostDiamond, int iSellPrice, int totalCount)
    {
        weaponPartID = iWeaponPartID;
        costDiamond = iCostDiamond;
        sellPrice = iSellPrice;
        this.totalCount = totalCount;
    }

    private int costDiamond;

    public WeaponPartID weaponPartID { get; private set; }
    public int sellPrice { get; private set; }

    // UpdateCountByOffset can be called to update/increment total count if needed
    public int totalCount { get; private set; }
    /// <summary>
    /// The constructor does not set this, so it stays 0 until SetDropChance is called.
    /// </summary>
    public float dropChance { get; private set; }
    /// <summary>
    /// Returns costDiamond for every part; for JoeBadge it only adds a log message.
    /// </summary>
    public float GetWeaponPartDiamondWeight()
    {
        if (weaponPartID == WeaponPartID.JoeBadge)
        {
            Debug.Log("Check server vars for JoeBadge info");
            return costDiamond; 
        }
            
        return costDiamond;
    }
    
    //***************************
    public int GetWeaponPartDiamondCost()
    {
        if (weaponPartID == WeaponPartID.JoeBadge)
            return ServerVarsModel.joeBadgeDiamondCost;
        return costDiamond;
    }

    //Update Total count for Weapon part.
    public void UpdateCountByOffset(int iOffset)
    {
        // Passes the offset to WeaponModel by part ID; this object's own totalCount does not
        // change here.
        Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset(weaponPartID,iOffset);
    }

    public void SetDropChance(float iDropChance)
    {
        dropChance = iDropChance;
    }

    //*************
    public string GetDisplayName()
    {
        Debug.Log("TODO: Read from localization info");
        // The display name is the enum member's text.
        return weaponPartID.ToString();
    }

}
