/*
 * One selectable slot in the custom boss list, with three visible states: locked (dim icon, lock,
 * "Map N" label), unlocked (animated sprite and the boss's name) or hidden. The animation folder
 * gets the slot index appended once, guarded by lwfSet, by whichever of Init, Unlock or Lock runs
 * first. Taps are sent to the bosses panel with the slot index.
 */
using UnityEngine;

public class CustomBossesItem : MonoBehaviour 
{
	public UIButton selectButton;
	public GameObject mainIcon;
	public GameObject selectorIcon;
	public GameObject lockIcon;
	public GameObject newIcon;
	public tk2dTextMesh itemName;
	
	public BossLWFSprite lwf;
	
	/// <summary>
	/// Stays at -1 until Init is given an index of 9 or less.
	/// </summary>
	public int indexNumber = -1;
	
	private CustomBossState state = CustomBossState.None;
	/// <summary>
	/// Prevents the index suffix from being appended to the texture folder more than once. A second
	/// append would give a path like "folder3/3/".
	/// </summary>
	private bool lwfSet = false;
	
	// Use this for initialization
	private void Start ()
	{
		selectButton.AddInputDelegate(SelectedButtonClicked);
	}
	
	public void Init(int iIndex)
	{
		// Indices above 9 are ignored, so indexNumber and the texture folder keep their current
		// values.
		if (iIndex > 9)
		{
			return;
		}
		indexNumber = iIndex;
		if (lwf != null)
		{
			if (!lwfSet)
			{
				lwf.animationTextureFolder = lwf.animationTextureFolder + indexNumber + "/";
				lwf.Initialize();
				lwfSet = true;
			}
		}
	}
	
	public void Unlock()
	{
		gameObject.SetActive(true);
		state = CustomBossState.Unlocked;
		if (lwf != null)
		{
			if (!lwfSet)
			{
				lwf.animationTextureFolder = lwf.animationTextureFolder + indexNumber + "/";
				lwf.Initialize();
				lwfSet = true;
			}
			lwf.Activate();
			// Sets the sheet half a second later, and UpdateLWF only does so if the sprite is
			// active and enabled by then.
			Invoke("UpdateLWF", 0.5f);
		}
		
		
		// Restores full alpha on the main icon, which Lock dims to 0.5, before hiding it.
		tk2dSprite mr = mainIcon.GetComponent<tk2dSprite>();
		Color tempColor = mr.color;
		tempColor.a = 1f;
		mr.color = tempColor;
		mainIcon.SetActive(false);
		selectorIcon.SetActive(false);
		lockIcon.SetActive(false);
		itemName.text = Singleton<BossModel>.instance.GetCustomBoss(indexNumber).bossName;
	}
	
	public void Lock()
	{
		gameObject.SetActive(true);
		state = CustomBossState.Locked;
		if (lwf != null)
		{
			if (!lwfSet)
			{
				lwf.animationTextureFolder = lwf.animationTextureFolder + indexNumber + "/";
				lwf.Initialize();
				lwfSet = true;
			}
			lwf.Deactivate();
		}
		mainIcon.SetActive(true);
		tk2dSprite mr = mainIcon.GetComponent<tk2dSprite>();
		Color tempColor = mr.color;
		tempColor.a = 0.5f;
		mr.color = tempColor;
		selectorIcon.SetActive(false);
		lockIcon.SetActive(true);
		// Shows a 1-based label, so slot index 0 reads "Map 1".
		itemName.text = "Map " + (indexNumber + 1);
	}
	
	public void Hide()
	{
		state = CustomBossState.Hidden;
		gameObject.SetActive(false);
	}
	
	private void SelectedButtonClicked(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Taps during a boss battle sequence only show a notification and do not open the
			// custom boss.
			if (Singleton<BossBattleController>.instance.isDoingBattleSequence)
			{
				Singleton<NotificationModel>.instance.CreateNotification(Singleton<LocalizationModel>.instance.GetLocalizedString("CUSTOMIZATION_LOCKED_BOSS_BATTLE"));
				return;
			}
			Singleton<BossesPanel>.instance.ClickOnCustom(indexNumber);
		}
	}
	
	public void Selector(bool iShow)
	{
		selectorIcon.SetActive(iShow);
	}
	
	public void NewIcon(bool iShow)
	{
		newIcon.SetActive(iShow);
	}
	
	public void UpdateName(string iName)
	{
		itemName.text = iName;
	}
	
	public void UpdateLWF()
	{
		if (lwf != null && lwf.isActiveAndEnabled)
		{
			// Sheet numbers are 1-based, so slot 0 uses sheet 1.
			lwf.SetCustomBossSheet(indexNumber + 1);
		}
	}
	
	public void UnloadLWF()
	{
		lwf.Deactivate();
	}
	
	public void ReloadLWF()
	{
		// Only unlocked slots restart their animation; locked and hidden slots stay as they are.
		if (state == CustomBossState.Unlocked)
		{
			lwf.gameObject.SetActive(true);
			lwf.Activate();
			UpdateLWF();
		}
	}
}
