/*
 * Shows one weapon tile and handles taps on it. Initialize reads the weapon's level and info from
 * WeaponModel, then sets the icon tint, price, assembly icon or timer, upgraded star and new
 * badge. It runs again after purchases, upgrades, assembly panel callbacks and timer expiry to
 * refresh the tile. The global upgrade toggle arrives through MenuUpgradeButtonClicked and is kept
 * in isUpgrading, which changes both what the tile shows and what a tap does. A running assembly
 * is polled every half second until it ends.
 */
using System;
using UnityEngine;

public class WeaponPanelItem : MonoBehaviour {

	public WeaponID weapon { get; private set; }
	
	public UIButton selectButton;
	public tk2dTextMesh weaponNameText;
	public tk2dSprite weaponIcon;
	public tk2dTextMesh priceText;
	public GameObject coinIcon;
	public GameObject upgradeIcon;
	public GameObject upgradedStar;
	public GameObject assemblyIcon;
	public tk2dTextMesh assemblyTimerText;
	public GameObject newIcon;
	public GameObject lockedIcon;
	/// <summary>
	/// Cached by Initialize; every tap and upgrade decision branches on it.
	/// </summary>
	private WeaponLevel weaponLevel;
	private WeaponInfo weaponInfo;
	private bool isUpgrading = false;
	private DateTime assemblyEndTime = default(DateTime);

	void Awake() {
		selectButton.AddInputDelegate(selectedButtonClicked);

		GameController.instance.UpgradeButtonClickedDelegate += MenuUpgradeButtonClicked;
	}
	
	public void Initialize(WeaponID weapon) {
		this.weapon = weapon;
	
		weaponLevel = WeaponModel.instance.GetWeaponLevel(weapon);
		weaponInfo = WeaponModel.instance.GetWeaponInfo(weapon);

		GameController.instance.LanguageChangedDelegate += UpdateLanguage;

		LocalizationModel.instance.SetFont(weaponNameText, false);
		weaponNameText.text = LocalizationModel.instance.GetLocalizedString(weapon.ToString() + "_WEAPON");

		// Starts from a blank state, with price, assembly, locked, upgrade, star and timer all
		// hidden. The branches below then turn on only what applies.
		priceText.transform.parent.gameObject.SetActive(false);
		assemblyIcon.SetActive(false);
		lockedIcon.SetActive(false);
		upgradeIcon.SetActive(false);
		upgradedStar.SetActive(false);
		assemblyTimerText.gameObject.SetActive(false);

		Utils.ChangeSprite(weaponIcon, "weaponIcon" + weapon.ToString());

		if (weaponLevel == WeaponLevel.Locked)
		{
			weaponIcon.color = new Color(0.45f, 0.45f, 0.45f);
			// assemblyEndTime is cleared here; SetAssemblyTimer reloads it further down and
			// swaps the assembly icon for the timer if an assembly is running.
			assemblyEndTime = default(DateTime);
			if (weaponInfo.RequireAssembly && assemblyEndTime == default(DateTime))
			{
				lockedIcon.SetActive(false);
				assemblyIcon.SetActive(true);
			}
			else
			{
				// Reached only for locked weapons that need no assembly, which show their unlock
				// cost.
				ShowPrice(weaponInfo.unlockCost);
			}

		}
		else if (weaponLevel == WeaponLevel.Unlocked)
		{
			weaponIcon.color = Color.white;
			HidePrice();				
		}
		else if (weaponLevel == WeaponLevel.Upgraded)
		{
			weaponIcon.color = Color.white;
			HidePrice();
			upgradedStar.SetActive(true);
		}
		
		SetAssemblyTimer();

		newIcon.SetActive(WeaponModel.instance.WeaponIsNew(weapon));

		// Keeps upgrade mode's icon and price on screen when the tile is refreshed while that mode
		// is on.
		if (isUpgrading)
		{
			SetUpgrading();
		}
	}
	

	private void ShowPrice(int price) {
		priceText.transform.parent.gameObject.SetActive(true);
		priceText.text = price.ToString();
		Vector3 pos = coinIcon.transform.localPosition;
		// Places the coin icon 0.3 units left of the left edge of the price text's estimated
		// bounds.
		pos.x = priceText.GetEstimatedMeshBoundsForString( priceText.text).min.x - 0.3f;
		coinIcon.transform.localPosition = pos;
	}
	
	private void HidePrice() {
		priceText.transform.parent.gameObject.SetActive(false);
	}
	
	private void selectedButtonClicked(ref POINTER_INFO ptr)
    {
		// Only taps are handled. Locked weapons open the assembly panel, open the speed-up panel
		// if a timer is running, or are bought. Unlocked weapons are upgraded in upgrade mode,
		// otherwise selected. Upgraded weapons ignore taps in upgrade mode.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			if (weaponLevel == WeaponLevel.Locked) {
				if (weaponInfo.RequireAssembly)
				{
					if (assemblyEndTime == default(DateTime))
					{
						// The callback re-runs Initialize, so the tile reflects whatever the panel
						// changed.
						HUD.instance.ShowAssemblyPanel(weapon, delegate { Initialize(weapon); });
					}
					else
					{
						HUD.instance.ShowAssemblySpeedUpPanel(weapon, assemblyEndTime, delegate { Initialize(weapon); });
					}

				}
				else
				{
					if (WeaponModel.instance.BuyWeapon(this))
					{
						Initialize(weapon);
						SelectWeapon();
					}
				}
				
			} else if (weaponLevel == WeaponLevel.Unlocked)
			{
				if (isUpgrading)
				{
					// Notified before the upgrade attempt. The tile is refreshed only if
					// UpgradeWeapon reports success.
					HUD.instance.UpgradeButtonClicked();
					if (WeaponModel.instance.UpgradeWeapon(this))
					{
						Initialize(weapon);
					}
				}
				else
				{
					// With the customization panel open, the panel is shown for this weapon and
					// the weapon is selected without closing the menu.
					if (HUD.instance.weaponCustomizationPanelShowing)
					{
						HUD.instance.ShowWeaponCustomizationPanel(weapon);
						SelectWeapon(false);
					}
					else
					{
						SelectWeapon();
					}
				}
			}
			else
			{
				if (!isUpgrading)
				{
					if (HUD.instance.weaponCustomizationPanelShowing)
					{
						HUD.instance.ShowWeaponCustomizationPanel(weapon);
						SelectWeapon(false);
					}
					else
					{
						SelectWeapon();
					}
				}
			}
		}
	}
	
	private void SelectWeapon(bool closeMenu = true) {
		// Does nothing outside GameState.InGame.
		if (GameController.instance.currentGameState != GameState.InGame) {
			return;
		}
		// Removing before adding keeps exactly one subscription however many times the weapon is
		// selected.
		GameController.instance.WeaponChangedDelegate -= OnWeaponChanged;
		GameController.instance.WeaponChangedDelegate += OnWeaponChanged;
		WeaponController.instance.SelectWeapon(weapon);
		WeaponModel.instance.WeaponSelected(weapon);
		newIcon.SetActive(false);
		if (closeMenu)
		{
			HUD.instance.CloseMainMenu(false);
		}
	}

	void OnWeaponChanged(WeaponID weaponID) {
		// Unsubscribes once a different weapon is chosen; a change to this same weapon keeps the
		// handler.
		if (weaponID != weapon) {
			GameController.instance.WeaponChangedDelegate -= OnWeaponChanged;
		}
	}

	private void SetAssemblyTimer()
	{
		// Stops any earlier polling so repeated Initialize calls never stack timers. Without an
		// end time, the tile keeps the assembly icon.
		CancelInvoke("UpdateAssemblyTimer");
		assemblyEndTime = WeaponModel.instance.GetWeaponAssemblyEndTime(weapon);
		if (assemblyEndTime == default(DateTime))
		{
			return;
		}

		assemblyTimerText.gameObject.SetActive(true);
		assemblyIcon.SetActive(false);

		InvokeRepeating("UpdateAssemblyTimer", 0f, 0.5f);
	}

	private void UpdateAssemblyTimer()
	{
		TimeSpan timeRemaining = (assemblyEndTime - GameController.instance.GetCurrentTimeUTC());
		if (timeRemaining >= TimeSpan.FromSeconds(0))
		{
			// Formats as H:MM:SS. For example, 1 h 5 min 9 s gives "1:05:09".
			assemblyTimerText.text = timeRemaining.Hours.ToString() + ":" + timeRemaining.Minutes.ToString("00") + ":" + timeRemaining.Seconds.ToString("00");
		}
		else if (timeRemaining <= TimeSpan.FromSeconds(-1f))
		{
			CancelInvoke("UpdateAssemblyTimer");
			Initialize(weapon);
		}
	}

	private void MenuUpgradeButtonClicked(bool isUpgrading)
	{
		this.isUpgrading = isUpgrading;
		if (isUpgrading)
		{
			SetUpgrading();
		}
		else
		{
			upgradeIcon.gameObject.SetActive(false);
			// Leaving upgrade mode hides the price, except for locked weapons without assembly,
			// whose unlock price is normally on show.
			if (weaponLevel != WeaponLevel.Locked || weaponInfo.RequireAssembly)
			{
				HidePrice();
			}
		}
	}

	private void UpdateLanguage(Language iLanuage)
	{
		LocalizationModel.instance.SetFont(weaponNameText, false);
		weaponNameText.text = LocalizationModel.instance.GetLocalizedString(weapon.ToString() + "_WEAPON");
	}

	private void SetUpgrading()
	{
		// Locked weapons show the unlock cost and unlocked ones the upgrade cost. Upgraded weapons
		// show nothing extra.
		if (weaponLevel == WeaponLevel.Locked)
		{
			upgradeIcon.gameObject.SetActive(true);
			ShowPrice(weaponInfo.unlockCost);
		}
		if (weaponLevel == WeaponLevel.Unlocked) {
			upgradeIcon.gameObject.SetActive(true);
			ShowPrice(weaponInfo.upgradeCost);
		}
	}
}
