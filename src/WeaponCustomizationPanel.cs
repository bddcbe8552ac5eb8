/*
 * Lets the player preview, apply or buy a paint customization for one weapon. Start, which
 * SetWeapon forces if Unity has not run it yet, fills four scroll lists from the model's menu
 * order, puts a None row first in category 0, and indexes every row by ID in listIndex. SetWeapon
 * loads a preview prefab and selects the weapon's stored customization. Row taps arrive through
 * ButtonPressed, and both paths end in SwitchToCustomization, which moves the selection mark,
 * paints the preview and refreshes the paint button. PaintButtonPressed then applies, buys with
 * gold or diamonds, or asks for coins.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponCustomizationPanel : MonoBehaviour 
{	
	public tk2dUIItem					closeButton;
	public GameObject					panelContentsContainer;

	public tk2dUIItem					paintButton;
	public tk2dBaseSprite				paintButtonSprite;
	public tk2dTextMesh					paintButtonTextApply;
	public tk2dTextMesh					paintButtonTextPurchase;
	public GameObject					coinCostContainer;
	public tk2dTextMesh					paintButtonCoinCostText;
	public tk2dTextMesh					paintButtonDiamondCostText;
	public tk2dSprite					paintButtonCostIcon;
	
	public tk2dUIItem					categoryButton0;
	public tk2dUIItem					categoryButton1;
	public tk2dUIItem					categoryButton2;
	public tk2dUIItem					categoryButton3;
	
	public GameObject					categorySelector0;
	public GameObject					categorySelector1;
	public GameObject					categorySelector2;
	public GameObject					categorySelector3;
	
	public GameObject					customizationNoneListItemPrefab;
	public GameObject					customizationListItemPrefab;
	
	public Transform					customizationPrefabTransform;

	public UIScrollList					scrollListCategory0;
	public UIScrollList					scrollListCategory1;
	public UIScrollList					scrollListCategory2;
	public UIScrollList					scrollListCategory3;
	
	/// <summary>
	/// Guards Start: SetWeapon may run it early, and Unity's later call then returns at once
	/// instead of adding every row again, which would make listIndex.Add throw on duplicate keys.
	/// </summary>
	private bool						initialized	=	false;

	/// <summary>
	/// Local position of the category 0 list as laid out, read in Start; the selected list is moved
	/// here and the rest are parked at 999 on each axis.
	/// </summary>
	private Vector3						scrollListInPos;

	/// <summary>
	/// Not set by Start, so the first category switch deselects whatever its default value is.
	/// </summary>
	private WeaponCustomizationCategory	currentCategory;
	private WeaponID					currentWeapon;
	private WeaponCustomizationID		currentCustomization;
	private WeaponCustomizationWeaponPrefab currentPrefab;
	/// <summary>
	/// Holds one row per ID across all four lists plus None; an ID listed in two categories would
	/// make Dictionary.Add throw ArgumentException.
	/// </summary>
	private Dictionary< WeaponCustomizationID, WeaponCustomizationPanelListItem >	listIndex	= new Dictionary< WeaponCustomizationID, WeaponCustomizationPanelListItem >( Comparers.WeaponCustomizationIDComparer );

	/// <summary>
	/// Baseline for NoCustomizationChanges: set in Start and after loading in SetWeapon, then moved
	/// to the new ID when an unlocked customization is applied or one is bought.
	/// </summary>
	private WeaponCustomizationID		startingCustomizationID;

	void Start ()
	{
		if( initialized )
		{
			return;
		}

		startingCustomizationID = currentCustomization;

		Singleton<GameController>.instance.LanguageChangedDelegate += LanguageChanged;

		// Read before the other lists are parked at 999, while category 0's list is still in its
		// laid-out place.
		scrollListInPos = scrollListCategory0.gameObject.transform.localPosition;
		
		closeButton.OnClick		+= ()	=> { AudioController.instance.PlaySound( SoundEnum.soundButtonClick ); ClosePanel();	};
		categoryButton0.OnClick	+= CategoryButton0;
		categoryButton1.OnClick	+= CategoryButton1;
		categoryButton2.OnClick	+= CategoryButton2;
		categoryButton3.OnClick	+= CategoryButton3;
		paintButton.OnClick		+= PaintButtonPressed;
		
		// The None row uses its own prefab and is added only to the category 0 list, ahead of the
		// model's entries.
		var newListItem = (GameObject)Instantiate(customizationNoneListItemPrefab);
		var tempScript = newListItem.GetComponent<WeaponCustomizationPanelListItem>();
		tempScript.Initialize(WeaponCustomizationID.None, this);
		scrollListCategory0.AddItem(newListItem);
		listIndex.Add( WeaponCustomizationID.None, tempScript );

		var list = Singleton<WeaponCustomizationModel>.instance.customizationMenuOrder[WeaponCustomizationCategory.Category0];
		for( int i=0; i<list.Count; ++i )
		{
			newListItem = (GameObject)Instantiate(customizationListItemPrefab);
			tempScript = newListItem.GetComponent<WeaponCustomizationPanelListItem>();
			tempScript.Initialize(list[i], this);
			WeaponCustomizationInfo info = Singleton<WeaponCustomizationModel>.instance.GetCustomizationInfo( list[i] );
			// Rows already unlocked get their star now; rows bought later get it in
			// PaintButtonPressed or BoughtCustomizationThoughPanel.
			if( info.isUnlocked )
			{
				tempScript.SetUnlockedStar();
			}
			scrollListCategory0.AddItem(newListItem);
			listIndex.Add( list[i], tempScript );
		}

		list = Singleton<WeaponCustomizationModel>.instance.customizationMenuOrder[WeaponCustomizationCategory.Category1];
		for( int i=0; i<list.Count; ++i )
		{
			var newListItem2 = (GameObject)Instantiate(customizationListItemPrefab);
			var tempScript2 = newListItem2.GetComponent<WeaponCustomizationPanelListItem>();
			tempScript2.Initialize(list[i], this);
			WeaponCustomizationInfo info = Singleton<WeaponCustomizationModel>.instance.GetCustomizationInfo( list[i] );
			if( info.isUnlocked )
			{
				tempScript2.SetUnlockedStar();
			}
			scrollListCategory1.AddItem(newListItem2);
			listIndex.Add( list[i], tempScript2 );
		}
		
		list = Singleton<WeaponCustomizationModel>.instance.customizationMenuOrder[WeaponCustomizationCategory.Category2];
		for( int i=0; i<list.Count; ++i )
		{
			var newListItem3 = (GameObject)Instantiate(customizationListItemPrefab);
			var tempScript3 = newListItem3.GetComponent<WeaponCustomizationPanelListItem>();
			tempScript3.Initialize(list[i], this);
			WeaponCustomizationInfo info = Singleton<WeaponCustomizationModel>.instance.GetCustomizationInfo( list[i] );
			if( info.isUnlocked )
			{
				tempScript3.SetUnlockedStar();
			}
			scrollListCategory2.AddItem(newListItem3);
			listIndex.Add( list[i], tempScript3 );
		}
		
		list = Singleton<WeaponCustomizationModel>.instance.customizationMenuOrder[WeaponCustomizationCategory.Category3];
		for( int i=0; i<list.Count; ++i )
		{
			var newListItem4 = (GameObject)Instantiate(customizationListItemPrefab);
			var tempScript4 = newListItem4.GetComponent<WeaponCustomizationPanelListItem>();
			tempScript4.Initialize(list[i], this);
			WeaponCustomizationInfo info = Singleton<WeaponCustomizationModel>.instance.GetCustomizationInfo( list[i] );
			if( info.isUnlocked )
			{
				tempScript4.SetUnlockedStar();
			}
			scrollListCategory3.AddItem(newListItem4);
			listIndex.Add( list[i], tempScript4 );
		}

		categorySelector1.SetActive(false);
		categorySelector2.SetActive(false);
		categorySelector3.SetActive(false);

		// 999 * Vector3.one is (999, 999, 999), which moves the unselected lists out of view while
		// they stay active.
		scrollListCategory1.gameObject.transform.localPosition = 999 * Vector3.one;
		scrollListCategory2.gameObject.transform.localPosition = 999 * Vector3.one;
		scrollListCategory3.gameObject.transform.localPosition = 999 * Vector3.one;

		initialized = true;

		// LanguageChanged ignores its argument and reads the current localization, so passing
		// English just applies the current strings once.
		LanguageChanged(Language.English);
	}

	void OnDestroy()
	{
		// Removes the language handler so the GameController singleton stops calling into a
		// destroyed panel.
		Singleton<GameController>.instance.LanguageChangedDelegate -= LanguageChanged;
		closeButton.OnClick -= ClosePanel;
	}

	private void LanguageChanged( Language language )
	{
		var localizationModel = Singleton<LocalizationModel>.instance;
		localizationModel.SetFont( paintButtonTextApply );
		paintButtonTextApply.text = localizationModel.GetLocalizedString( "APPLY" );
		localizationModel.SetFont( paintButtonTextPurchase );
		paintButtonTextPurchase.text = localizationModel.GetLocalizedString( "PURCHASE" );
	}

	void CategoryButton0()
	{
		SwitchCategory( WeaponCustomizationCategory.Category0 );
	}
	
	void CategoryButton1()
	{
		SwitchCategory( WeaponCustomizationCategory.Category1 );
	}
	
	void CategoryButton2()
	{
		SwitchCategory( WeaponCustomizationCategory.Category2 );
	}
	
	void CategoryButton3()
	{
		SwitchCategory( WeaponCustomizationCategory.Category3 );
	}
	
	/// <summary>
	/// Deselects the old category before currentCategory changes; pressing the selected category
	/// hides and reshows the same list, so only the click sound results.
	/// </summary>
	void SwitchCategory( WeaponCustomizationCategory weaponCustomizationCategory )
	{
		AudioController.instance.PlaySound( SoundEnum.soundButtonClick );

		DeselectCategory( currentCategory );
		currentCategory = weaponCustomizationCategory;
		SelectCategory( currentCategory );
	}

	/// <summary>
	/// Each category pairs a selector highlight with a scroll list; a value outside the four does
	/// nothing here or in SelectCategory.
	/// </summary>
	void DeselectCategory( WeaponCustomizationCategory weaponCustomizationCategory )
	{
		if( weaponCustomizationCategory == WeaponCustomizationCategory.Category0 )
		{
			categorySelector0.SetActive(false);
			scrollListCategory0.gameObject.transform.localPosition = 999 * Vector3.one;
		}
		else if( weaponCustomizationCategory == WeaponCustomizationCategory.Category1 )
		{
			categorySelector1.SetActive(false);
			scrollListCategory1.gameObject.transform.localPosition = 999 * Vector3.one;
		}
		else if( weaponCustomizationCategory == WeaponCustomizationCategory.Category2 )
		{
			categorySelector2.SetActive(false);
			scrollListCategory2.gameObject.transform.localPosition = 999 * Vector3.one;
		}
		else if( weaponCustomizationCategory == WeaponCustomizationCategory.Category3 )
		{
			categorySelector3.SetActive(false);
			scrollListCategory3.gameObject.transform.localPosition = 999 * Vector3.one;
		}
	}
	
	void SelectCategory( WeaponCustomizationCategory weaponCustomizationCategory )
	{
		if( weaponCustomizationCategory == WeaponCustomizationCategory.Category0 )
		{
			categorySelector0.SetActive(true);
			scrollListCategory0.gameObject.transform.localPosition = scrollListInPos;
		}
		else if( weaponCustomizationCategory == WeaponCustomizationCategory.Category1 )
		{
			categorySelector1.SetActive(true);
			scrollListCategory1.gameObject.transform.localPosition = scrollListInPos;
		}
		else if( weaponCustomizationCategory == WeaponCustomizationCategory.Category2 )
		{
			categorySelector2.SetActive(true);
			scrollListCategory2.gameObject.transform.localPosition = scrollListInPos;
		}
		else if( weaponCustomizationCategory == WeaponCustomizationCategory.Category3 )
		{
			categorySelector3.SetActive(true);
			scrollListCategory3.gameObject.transform.localPosition = scrollListInPos;
		}
	}

	/// <summary>
	/// Can be called before Unity runs Start, so it forces Start first. The baseline is taken after
	/// loading, so NoCustomizationChanges stays true until the player picks another row; with no
	/// preview prefab the baseline is None.
	/// </summary>
	public void SetWeapon( WeaponID weaponID )
	{
		if( !initialized )
		{
			Start();
		}

		LoadWeaponPrefab(weaponID);
		startingCustomizationID = currentCustomization;
	}
	
	/// <summary>
	/// Taps are ignored when no weapon is loaded or the player's level is below levelToUnlock:
	/// level 5 against levelToUnlock 8 returns, and level 8 passes. The None row is never level
	/// checked.
	/// </summary>
	public void ButtonPressed( WeaponCustomizationID customization )
	{
		AudioController.instance.PlaySound( SoundEnum.soundButtonClick );
		
		// if there is no selected weapon
		if( currentWeapon == WeaponID.None )
		{
			return;
		}
		
		// if the customization is unlockable by level
		if( customization != WeaponCustomizationID.None &&
		    Singleton<WeaponCustomizationModel>.instance.GetCustomizationInfo(customization).levelToUnlock > Singleton<PlayerModel>.instance.level )
		{
			return;
		}
		
		SwitchToCustomization( customization );
	}
	
	void LoadWeaponPrefab( WeaponID weaponID )
	{
		// Only one preview exists at a time: the previous one is destroyed before the next is
		// loaded.
		if( currentPrefab != null ) { Destroy( currentPrefab.gameObject ); }
		
		// The path uses the enum name, so a weaponID named X loads
		// WeaponCustomizationIcons/XCustomizationPrefab.
		var prefab = Resources.Load( "WeaponCustomizationIcons/" + weaponID + "CustomizationPrefab" ) as GameObject;
		if( prefab == null )
		{
			// With no prefab for this weapon, the None preview is shown and initialized with the
			// requested ID, but currentWeapon becomes None, so ButtonPressed ignores every tap.
			prefab = Resources.Load( "WeaponCustomizationIcons/NoneCustomizationPrefab" ) as GameObject;
			var instance = (GameObject)Instantiate( prefab );
			instance.transform.parent = customizationPrefabTransform;
			instance.transform.localPosition = Vector3.zero;
			instance.GetComponent<WeaponCustomizationPrefabNone>().Initialize( weaponID );
			currentPrefab = instance.GetComponent<WeaponCustomizationWeaponPrefab>();
			currentWeapon = WeaponID.None;
			
			SwitchToCustomization( WeaponCustomizationID.None );
		}
		else
		{
			var instance = (GameObject)Instantiate(prefab);
			instance.transform.parent = customizationPrefabTransform;
			instance.transform.localPosition = Vector3.zero;
			currentPrefab = instance.GetComponent<WeaponCustomizationWeaponPrefab>();
			currentWeapon = weaponID;
			
			SwitchToCustomization( Singleton<WeaponModel>.instance.GetWeaponInfo(weaponID).customization );
		}
	}
	
	void SwitchToCustomization( WeaponCustomizationID weaponCustomizationID )
	{
		// Order matters: the old row is deselected before currentCustomization changes. Both IDs
		// must be in listIndex or the indexer throws KeyNotFoundException, and currentPrefab must
		// already be set, which LoadWeaponPrefab does before calling here.
		listIndex[currentCustomization].SetSelected(false);
		
		currentCustomization = weaponCustomizationID;
		listIndex[currentCustomization].SetSelected(true);
		currentPrefab.SetCustomization( currentCustomization );
		
		UpdateButtonContents();
	}
	
	/// <summary>
	/// The button has three looks: gray Apply with no cost when the selection is already on the
	/// weapon, white Apply for None or an unlocked customization, and otherwise the price with a
	/// gold icon for Coin unlocks and a diamond icon for any other unlock type.
	/// </summary>
	void UpdateButtonContents()
	{
		if( Singleton<WeaponModel>.instance.GetCustomization( currentWeapon ) == currentCustomization )
		{
			coinCostContainer.SetActive( false );
			paintButtonTextApply.gameObject.SetActive( true );
			paintButtonSprite.color = Color.gray;
			return;
		}
		
		paintButtonSprite.color = Color.white;
		if( currentCustomization == WeaponCustomizationID.None )
		{
			coinCostContainer.SetActive( false );
			paintButtonTextApply.gameObject.SetActive( true );
			
			return;
		}
		
		WeaponCustomizationInfo info = Singleton<WeaponCustomizationModel>.instance.GetCustomizationInfo( currentCustomization );
		if( info.isUnlocked )
		{
			coinCostContainer.SetActive( false );
			paintButtonTextApply.gameObject.SetActive( true );
		}
		else
		{
			paintButtonTextApply.gameObject.SetActive( false );
			
			coinCostContainer.SetActive( true );
			
			if( info.unlockType == CustomizationUnlockType.Coin )
			{
				paintButtonDiamondCostText.gameObject.SetActive( false );
				paintButtonCoinCostText.gameObject.SetActive( true );
				
				paintButtonCoinCostText.text = info.unlockPrice.ToString();
				paintButtonCostIcon.SetSprite( "goldIcon" );
			}
			else
			{
				paintButtonCoinCostText.gameObject.SetActive( false );
				paintButtonDiamondCostText.gameObject.SetActive( true );
				paintButtonDiamondCostText.text = info.unlockPrice.ToString();
				
				paintButtonCostIcon.SetSprite( "diamondIcon" );
			}
		}
	}
	
	/// <summary>
	/// Follows the same branches as UpdateButtonContents: an already applied selection just closes,
	/// None or an unlocked one is applied and closes, and a locked one is bought with gold or
	/// diamonds and applied.
	/// </summary>
	void PaintButtonPressed()
	{
		if( Singleton<WeaponModel>.instance.GetCustomization( currentWeapon ) == currentCustomization )
		{
			AudioController.instance.PlaySound( SoundEnum.soundButtonClick );

			ClosePanel();
			return;
		}
		
		if( currentCustomization == WeaponCustomizationID.None )
		{
			AudioController.instance.PlaySound( SoundEnum.soundButtonClick );

			Singleton<WeaponModel>.instance.SetCustomization( currentWeapon, currentCustomization );
			ClosePanel();
		}
		else
		{
			var info = Singleton<WeaponCustomizationModel>.instance.GetCustomizationInfo( currentCustomization );
			if( info.isUnlocked )
			{
				AudioController.instance.PlaySound( SoundEnum.soundButtonClick );

				Singleton<WeaponModel>.instance.SetCustomization( currentWeapon, currentCustomization );
				
				startingCustomizationID = info.customizationID;

				ClosePanel();
			}
			else
			{
				AudioController.instance.PlaySound( SoundEnum.soundPurchase );
				
				if( info.unlockType == CustomizationUnlockType.Coin )
				{
					if( Singleton<PlayerModel>.instance.HaveEnoughGold( info.unlockPrice ))
					{
						// The price is subtracted by adding its negative; the row then gets its
						// star before the customization is applied and announced.
						Singleton<PlayerModel>.instance.AddGold( -info.unlockPrice );
						info.SetToUnlocked();
						listIndex[currentCustomization].SetUnlockedStar();
						
						Singleton<WeaponModel>.instance.SetCustomization( currentWeapon, currentCustomization );
						
						if( Singleton<GameController>.instance.UnlockedWeaponCustomizationDelegate != null )
						{
							Singleton<GameController>.instance.UnlockedWeaponCustomizationDelegate( info.categoryID, info.customizationID );
						}

						startingCustomizationID = info.customizationID;

						ClosePanel();
					}
					else
					{
						// Asks for the shortfall, with gold cast to int: a price of 500 with 320
						// gold opens the panel for 180.
						Singleton<PanelModel>.instance.CreateCoinFundingPanel(info.unlockPrice - (int)Singleton<PlayerModel>.instance.gold);
					}
				}
				else
				{
					// The customization ID becomes its name string by concatenation with
					// string.Empty; when this check fails, nothing more happens in this branch.
					if( Singleton<PlayerModel>.instance.HaveEnoughDiamond( info.unlockPrice, true, PurchaseType.WeaponCustomizaion, info.customizationID + string.Empty ) )
					{
						Singleton<PlayerModel>.instance.AddDiamond( -info.unlockPrice );
						Singleton<AnalyticsModel>.instance.LogPurchaseItem( PurchaseType.WeaponCustomizaion + "." + info.customizationID, ResourceType.Diamond, info.unlockPrice );
						info.SetToUnlocked();
						listIndex[currentCustomization].SetUnlockedStar();
						
						Singleton<WeaponModel>.instance.SetCustomization( currentWeapon, currentCustomization );
						
						if( Singleton<GameController>.instance.UnlockedWeaponCustomizationDelegate != null )
						{
							Singleton<GameController>.instance.UnlockedWeaponCustomizationDelegate( info.categoryID, info.customizationID );
						}

						startingCustomizationID = info.customizationID;

						ClosePanel();
					}
				}
			}
		}
	
		// Reached by every branch except the early return at the top, so the button also refreshes
		// after a failed purchase or a close.
		UpdateButtonContents();
	}

	/// <summary>
	/// Completes a purchase made in another panel: it unlocks, stars, applies and announces the
	/// current customization as the gold and diamond branches do, but takes no currency here.
	/// </summary>
	public void BoughtCustomizationThoughPanel()
	{
		var info = Singleton<WeaponCustomizationModel>.instance.GetCustomizationInfo( currentCustomization );
		info.SetToUnlocked();
		listIndex[currentCustomization].SetUnlockedStar();
		
		Singleton<WeaponModel>.instance.SetCustomization( currentWeapon, currentCustomization );
		
		if( Singleton<GameController>.instance.UnlockedWeaponCustomizationDelegate != null )
		{
			Singleton<GameController>.instance.UnlockedWeaponCustomizationDelegate( info.categoryID, info.customizationID );
		}

		startingCustomizationID = info.customizationID;

		ClosePanel();
	}

	void ClosePanel()
	{
		Singleton<HUD>.instance.HideWeaponCustomizationPanel();
	}

	/// <summary>
	/// True when the selection equals the baseline; browsing rows without applying makes it false.
	/// </summary>
	public bool NoCustomizationChanges()
	{
		return startingCustomizationID == currentCustomization;
	}
}
