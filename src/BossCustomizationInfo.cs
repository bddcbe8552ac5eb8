/*
 * Holds one boss customization entry: its category, its enum value stored as an int, its unlock
 * type and price, its unlock state and its face blemish. Only the unlock state can change after
 * construction, through SetToUnlocked and SetToLocked.
 */
using UnityEngine;

public class BossCustomizationInfo 
{
	#region Public Methods
	public BossCustomizationInfo(BossCustomizationCategory iCategory, int iCustomization, CustomizationUnlockType iUnlockType, int iUnlockPrice, bool iIsUnlocked, FaceBlemishID iFaceBlemishID)
	{
		categoryID = iCategory;
		customizationID = iCustomization;
		unlockType = iUnlockType;
		unlockPrice = iUnlockPrice;
		isUnlocked = iIsUnlocked;
		// Only Nose entries keep a blemish. Every other category gets None, whatever argument is
		// passed.
		if(categoryID == BossCustomizationCategory.Nose)
		{
			faceBlemishID = iFaceBlemishID;
		}
		else
		{
			faceBlemishID = FaceBlemishID.None;
		}
	}
	
	public BossCustomizationCategory categoryID 
	{ 
		get;
		private set;
	}
	
	public int customizationID 
	{ 
		get;
		private set;
	}
	
	public CustomizationUnlockType unlockType 
	{ 
		get;
		private set;
	}
	
	public int unlockPrice 
	{ 
		get;
		private set;
	}

	public bool isUnlocked 
	{ 
		get;
		private set;
	}
	
	public FaceBlemishID faceBlemishID
	{
		get;
		private set;
	}
	
	public void SetToUnlocked()
	{
		isUnlocked = true;
	}
	
	public void SetToLocked()
	{
		isUnlocked = false;
	}
	#endregion
}
