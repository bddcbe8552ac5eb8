/*
 * Builds one row of the customization scroll lists. Initialize stores the ID and owning panel,
 * shows the localized name, sprite and any level lock, and hooks the click area so taps reach the
 * panel's ButtonPressed. The name is relocalized on language changes until the row is destroyed.
 */
using UnityEngine;

public class WeaponCustomizationPanelListItem : MonoBehaviour 
{
	public tk2dTextMesh				nameText;
	public tk2dTextMesh				unlockLevelText;
	public GameObject				lockedSprite;
	public GameObject				selectedSprite;
	public GameObject				upgradeStar;
	public WeaponCustomizationSprite mainSprite;
	
	public UIButton					clickAreaButton;
	
	WeaponCustomizationPanel		ownerPanel;
	WeaponCustomizationID			weaponCustomizationID;
	
	public void Initialize( WeaponCustomizationID weaponCustomizationID, WeaponCustomizationPanel ownerPanel )
	{
		// Subscribed on every Initialize; the removal is in Destroy, which OnDestroy calls.
		Singleton<GameController>.instance.LanguageChangedDelegate += LanguageChanged;

		this.GetComponent<UIListItemContainer>().ScanChildren();
		
		clickAreaButton.AddInputDelegate ( ButtonClicked );
		this.weaponCustomizationID = weaponCustomizationID;
		this.ownerPanel = ownerPanel;
		
		selectedSprite.SetActive(false);
		// The None row gets no sprite and is never level locked.
		if( weaponCustomizationID == WeaponCustomizationID.None )
		{
			lockedSprite.SetActive(false);
			unlockLevelText.gameObject.SetActive(false);
			nameText.text = Singleton<LocalizationModel>.instance.GetLocalizedString( weaponCustomizationID + "_WeaponCustomization" );
		}
		else
		{
			mainSprite.SetCustomization( weaponCustomizationID );
			nameText.text = Singleton<LocalizationModel>.instance.GetLocalizedString( weaponCustomizationID + "_WeaponCustomization" );
			
			WeaponCustomizationInfo info = Singleton<WeaponCustomizationModel>.instance.allCustomizationInfo[weaponCustomizationID];
			// The row is locked only while the player's level is below levelToUnlock: at level 4
			// with levelToUnlock 6 it shows 6 and a gray sprite, and at level 6 the lock marks are
			// hidden.
			if( Singleton<PlayerModel>.instance.level < info.levelToUnlock )
			{
				unlockLevelText.text = info.levelToUnlock.ToString();
				mainSprite.SetMatColor( Color.gray );
			}
			else
			{
				lockedSprite.SetActive(false);
				unlockLevelText.gameObject.SetActive(false);
			}
		}
	}

	private void LanguageChanged( Language language )
	{
		var localizationModel = Singleton<LocalizationModel>.instance;
		localizationModel.SetFont( nameText );
		nameText.text = Singleton<LocalizationModel>.instance.GetLocalizedString( weaponCustomizationID + "_WeaponCustomization" );
	}

	public void SetSelected( bool selected )
	{
		selectedSprite.SetActive(selected);
	}
	
	void ButtonClicked( ref POINTER_INFO ptr ) 
	{		
		// Only taps reach the panel; other pointer events are ignored.
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) 
		{
			ownerPanel.ButtonPressed( weaponCustomizationID );
		}
	}
	
	public void SetUnlockedStar()
	{
		upgradeStar.SetActive( true );
	}

	void OnDestroy()
	{
		// Unsubscribes only while the GameController singleton still reports an instance, since
		// Destroy reads it.
		if (Singleton<GameController>.instance != null)
		{
			Destroy();
		}
	}

	void Destroy()
	{
		Singleton<GameController>.instance.LanguageChangedDelegate -= LanguageChanged;
	}
}
