/*
 * Builds and runs the main menu's weapon selection panel. Awake places the layout transforms for
 * iPad or other screens and sets each category scroll list's viewable area. Start fills one scroll
 * list per WeaponCategory with rows of up to three weapons and selects toggle index 5 first. The
 * toggle group then chooses which single scroll list is active. A server-vars flag hides the first
 * three category buttons; HideGUNS applies it on a delay after Start and again after the
 * ServerVarsInfo document updates. SetCategoryNewIcons marks the categories that hold new weapons.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

public class WeaponPanel : MonoBehaviour {

	public tk2dUIToggleButtonGroup weaponCategoriesGroup;
	public Transform scrollListTransform;
	/// <summary>
	/// Indexed by (int)WeaponCategory throughout, so element order must match the enum order.
	/// </summary>
	public UIScrollList[] weaponScrollLists;

	public Transform buttonsTransform;
	public Transform bottomMaskTransform;
	public Transform customizationButtonTransform;
	public Transform bloodCustomizationButtonTransform;
	public tk2dTextMesh editText;
	public tk2dSlicedSprite editbg;

	public tk2dUIItem closePanelBlocker;

	/// <summary>
	/// Holds the NewIcon child of each of the first six category toggle buttons. It is filled in
	/// Start and indexed by category in SetCategoryNewIcons; entries stay null until Start runs.
	/// </summary>
	private GameObject[] weaponCategoryNewIcons = new GameObject[6];
	private readonly Vector3 newIconPosition = new Vector3(0.25f, 0.25f, -0.1f);
	private readonly Vector3 newIconScale = new Vector3(0.7f, 0.7f, 1f);

	void Awake () {
		bool isIPad = GameModel.IsIPad();

		GameController.instance.InfoDocUpdatedDelegate += InfoDocUpdatedHandler;
		
		if (isIPad) {
			scrollListTransform.localPosition = HUD.instance.mainMenu.weaponScrollListPositionIpad;
			buttonsTransform.localPosition = new Vector3(0.0f, -6.53f, -2.5f);
			Vector3 pos = bottomMaskTransform.localPosition;
			pos.y = -8.31f;
			bottomMaskTransform.localPosition = pos;
			customizationButtonTransform.localPosition = new Vector3(-5.1f, 1.07f, 3.75f);
		} else {
			scrollListTransform.localPosition = HUD.instance.mainMenu.weaponScrollListPosition;
			buttonsTransform.localPosition = new Vector3(0.0f, -4.37f, -2.5f);
			customizationButtonTransform.localPosition = new Vector3(-5.1f, -0.03f, 3.75f);
		}
		// Gives every category's scroll list the same viewable area, with one value for iPad and
		// another for everything else.
		foreach(WeaponCategory category in Enum.GetValues(typeof(WeaponCategory))) {
			if (isIPad) {
				weaponScrollLists[(int)category].viewableArea = HUD.instance.mainMenu.weaponScrollListViewableAreaIpad;
			} else {
				weaponScrollLists[(int)category].viewableArea = HUD.instance.mainMenu.weaponScrollListViewableArea;
			}
		}

		// A click on the blocker closes the main menu.
		closePanelBlocker.OnClick += ClosePanelBlockerHandler;
	}

	private void HideGUNS()
	{
		if (ServerVarsModel.hideGuns)
		{
			// Hiding buttons 0 to 2 moves button 3 to the origin of its parent; showing them puts
			// it back at x 1.85.
			weaponCategoriesGroup.ToggleBtns[0].gameObject.SetActive(false);
			weaponCategoriesGroup.ToggleBtns[1].gameObject.SetActive(false);
			weaponCategoriesGroup.ToggleBtns[2].gameObject.SetActive(false);
			weaponCategoriesGroup.ToggleBtns[3].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		}
		else
		{
			weaponCategoriesGroup.ToggleBtns[0].gameObject.SetActive(true);
			weaponCategoriesGroup.ToggleBtns[1].gameObject.SetActive(true);
			weaponCategoriesGroup.ToggleBtns[2].gameObject.SetActive(true);
			weaponCategoriesGroup.ToggleBtns[3].transform.localPosition = new Vector3(1.85f, 0.0f, 0.0f);
		}
	}

	void InfoDocUpdatedHandler(string docName)
	{
		if (docName == "ServerVarsInfo")
		{
			// Any other document name is ignored; on a ServerVarsInfo update the button layout is
			// reapplied 2 seconds later.
			Invoke("HideGUNS", 2.0f);
		}
	}

	private void ClosePanelBlockerHandler()
	{
		HUD.instance.CloseMainMenu(false);
	}

	void Start()
	{
		GameObject weaponItemPrefab = Resources.Load<GameObject>("Prefabs/HUD/WeaponPanelRowPrefab");
		GameController.instance.LanguageChangedDelegate += UpdateLanguage;
		// Runs once at start with English, which sets the edit background width to 82 and
		// localizes the EDIT label.
		UpdateLanguage(Language.English);

		foreach(WeaponCategory category in Enum.GetValues(typeof(WeaponCategory))) {
			List<WeaponID> orderedWeaponList = WeaponModel.instance.orderedWeaponListByCategory[category];
			// Splits the ordered list into rows of three. For example, 7 weapons give i = 0, 3, 6
			// and ranges of 3, 3 and 1, so three rows.
			for (int i = 0; i < orderedWeaponList.Count; i += 3) {
				WeaponID[] weapons = orderedWeaponList.GetRange(i, Mathf.Min(3, orderedWeaponList.Count - i)).ToArray();
				GameObject weaponRow = (GameObject)Instantiate(weaponItemPrefab);
				weaponRow.GetComponent<WeaponPanelRow>().Initialize(weapons);
				weaponScrollLists[(int)category].AddItem(weaponRow);
			}
		}

		weaponCategoriesGroup.OnChange += WeaponCategoryChanged;
		// Each of the first six toggle buttons must have a direct child named NewIcon, or the
		// .gameObject access fails.
		for(int i = 0; i < 6; i++)
		{
			weaponCategoryNewIcons[i] = weaponCategoriesGroup.ToggleBtns[i].transform.Find("NewIcon").gameObject;
		}
		// Setting the index is followed by a direct call so that only the matching scroll list is
		// active from the start.
		weaponCategoriesGroup.SelectedIndex = 5;
		WeaponCategoryChanged(weaponCategoriesGroup);

		Invoke("HideGUNS", 1.7f);
	}

	private void Destroy()
	{
		GameController.instance.InfoDocUpdatedDelegate -= InfoDocUpdatedHandler;
		GameController.instance.LanguageChangedDelegate -= UpdateLanguage;
	}

	private void UpdateLanguage(Language iLanguage)
	{
		LocalizationModel local = LocalizationModel.instance;

		Vector2 dimensions = editbg.dimensions;
		// Widens the edit button background to fit the localized word. Portuguese, and any
		// language not listed, keeps its current width.
		switch (iLanguage)
		{
		case Language.ChineseSimp:
			dimensions.x = 82f;
			break;
		case Language.ChineseTrad:
			dimensions.x = 82f;
			break;
		case Language.Danish:
			dimensions.x = 110f;
			break;
		case Language.Dutch:
			dimensions.x = 82f;
			break;
		case Language.English:
			dimensions.x = 82f;
			break;
		case Language.French:
			dimensions.x = 95f;
			break;
		case Language.German:
			dimensions.x = 82f;
			break;
		case Language.Italian:
			dimensions.x = 110f;
			break;
		case Language.Japanese:
			dimensions.x = 95f;
			break;
		case Language.Korean:
			dimensions.x = 82f;
			break;
		case Language.Norwegian:
			dimensions.x = 95f;
			break;
		case Language.Portuguese:
			break;
		case Language.Russian:
			dimensions.x = 90f;
			break;
		case Language.Spanish:
			dimensions.x = 105f;
			break;
		case Language.Swedish:
			dimensions.x = 95f;
			break;
		case Language.Turkish:
			dimensions.x = 115f;
			break;
		}
		editbg.dimensions = dimensions;

		local.SetFont(editText, false);
		editText.text = local.GetLocalizedString("EDIT");
	}
	
	private void WeaponCategoryChanged(tk2dUIToggleButtonGroup weaponCategoriesGroup) {
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		int i = weaponCategoriesGroup.SelectedIndex;
		// Exactly one scroll list stays active: the one whose index equals the selected toggle.
		for(int j = 0; j < weaponScrollLists.Length; j++) {
			weaponScrollLists[j].gameObject.SetActive(j == i);
		}
	}

	/// <summary>
	/// Clears every category badge first, then lights the badge for each weapon's category. Weapons
	/// without info, or with a category outside 0 to 5, are skipped; duplicates just set the same
	/// badge again.
	/// </summary>
	public void SetCategoryNewIcons(List<WeaponID> newWeapons) {
		foreach (GameObject icon in weaponCategoryNewIcons) {
			if (icon != null) {
				icon.SetActive(false);
			}
		}
		foreach (WeaponID weapon in newWeapons) {
			WeaponInfo info = WeaponModel.instance.GetWeaponInfo(weapon);
			if (info == null) {
				continue;
			}
			int category = (int)info.weaponCategory;
			if (category < 0 || category >= weaponCategoryNewIcons.Length) {
				continue;
			}
			if (weaponCategoryNewIcons == null || weaponCategoryNewIcons[category] == null) {
				continue;
			}
			weaponCategoryNewIcons[category].SetActive(true);
		}
	}
}
