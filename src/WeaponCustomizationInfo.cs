/// <summary>
/// Catalogue entry for one customization. Category, id, unlock type, price, required level and the
/// isSeventeenPlus flag are fixed at construction. isUnlocked starts false and is the only state
/// that changes, through SetToUnlocked and SetToLocked. WeaponCustomizationModel creates one entry
/// per table row and hands the same object to every caller.
/// </summary>
public class WeaponCustomizationInfo
{
	public WeaponCustomizationCategory categoryID { get; private set; }
	public WeaponCustomizationID customizationID { get; private set; }
	public CustomizationUnlockType unlockType { get; private set; }
	public int unlockPrice { get; private set; }
	public int levelToUnlock { get; private set; }
	public bool isSeventeenPlus { get; private set; }
	
	public bool isUnlocked { get; private set; }
	
	
	public WeaponCustomizationInfo(WeaponCustomizationCategory iCategory, WeaponCustomizationID iCustomization, CustomizationUnlockType iUnlockType, int unlockPrice, int levelToUnlock, bool isSeventeenPlus)
	{
		this.categoryID = iCategory;
		this.customizationID = iCustomization;
		
		this.unlockType = iUnlockType;
		this.unlockPrice = unlockPrice;
		this.levelToUnlock = levelToUnlock;
		
		this.isSeventeenPlus = isSeventeenPlus;
		
		this.isUnlocked = false;
	}
	
	public void SetToUnlocked()
	{
		this.isUnlocked = true;
	}
	
	public void SetToLocked()
	{
		this.isUnlocked = false;
	}
}
