/*
 * Debug panel: Start wires twenty-five tk2dUIItem buttons to handlers and sets each label. Each
 * handler calls one game singleton directly to grant gold, diamonds, trophies, weapon parts or XP,
 * show ads, start IAP purchases, spawn or kill bosses, unlock content, reset objectives or lock
 * the player out. Two fields carry state between presses: an instance flag alternated by the
 * weapon unlock button and a static flag for random matching. A few handlers also close the main
 * menu or the options panel, which is found by its cloned object name, and one destroys the panel
 * itself.
 */
using StoreKit;
using UnityEngine;
using System;
using EZMultiplayerPUN;

public class TestButtonsScript : MonoBehaviour
{
	public tk2dUIItem button1;
	public tk2dTextMesh button1Text;

	public tk2dUIItem button2;
	public tk2dTextMesh button2Text;
	
	public tk2dUIItem button3;
	public tk2dTextMesh button3Text;

	public tk2dUIItem button4;
	public tk2dTextMesh button4Text;
	
	public tk2dUIItem button5;
	public tk2dTextMesh button5Text;

	public tk2dUIItem button6;
	public tk2dTextMesh button6Text;

	public tk2dUIItem button7;
	public tk2dTextMesh button7Text;
	
	public tk2dUIItem button8;
	public tk2dTextMesh button8Text;
	
	public tk2dUIItem button9;
	public tk2dTextMesh button9Text;
	
	public tk2dUIItem button10;
	public tk2dTextMesh button10Text;

	public tk2dUIItem button11;
	public tk2dTextMesh button11Text;
	
	public tk2dUIItem button12;
	public tk2dTextMesh button12Text;
	
	public tk2dUIItem button13;
	public tk2dTextMesh button13Text;
	
	public tk2dUIItem button14;
	public tk2dTextMesh button14Text;
	
	public tk2dUIItem button15;
	public tk2dTextMesh button15Text;
	
	public tk2dUIItem button16;
	public tk2dTextMesh button16Text;
	
	public tk2dUIItem button17;
	public tk2dTextMesh button17Text;
	
	public tk2dUIItem button18;
	public tk2dTextMesh button18Text;
	
	public tk2dUIItem button19;
	public tk2dTextMesh button19Text;
	
	public tk2dUIItem button20;
	public tk2dTextMesh button20Text;
	
	public tk2dUIItem button21;
	public tk2dTextMesh button21Text;
	
	public tk2dUIItem button22;
	public tk2dTextMesh button22Text;
	
	public tk2dUIItem button23;
	public tk2dTextMesh button23Text;
	
	public tk2dUIItem button24;
	public tk2dTextMesh button24Text;
	
	public tk2dUIItem button25;
	public tk2dTextMesh button25Text;

	/// <summary>
	/// Passed to DO_NOT_USE_BuyAllWeapon before being inverted, so presses alternate true, false,
	/// true, starting with true.
	/// </summary>
	private bool flipflop = true;
	/// <summary>
	/// Static, so the toggle outlives this object, even after HIDE ALL destroys it, and is shared
	/// by every instance; it starts false, so the first press sends true.
	/// </summary>
	private static bool randomMatching;

	// Use this for initialization
	void Start()
	{
		SetUpButtons();

		// register delegates for button presses
		button1.OnClick+=Button1Handler; 
		// Each button and text field must be assigned in the inspector: a null one throws here and
		// leaves every later button unwired.
		button1Text.text = "+Coin & DIamonds";

		button2.OnClick+=Button2Handler; 
		button2Text.text = "+Boss Trophy";

		button3.OnClick+=Button3Handler; 
		button3Text.text = "+WeaponPart";

		button4.OnClick+=Button4Handler; 
		button4Text.text = "Random Matching Toggle";

		button5.OnClick+=Button5Handler; 
		button5Text.text = "FairyVideo";

		button6.OnClick+=Button6Handler; 
		button6Text.text = "+Clean CacheFiles";
		
		button7.OnClick+=Button7Handler; 
		button7Text.text = "Unlock / Lock All Weapons";
		
		button8.OnClick+=Button8Handler; 
		button8Text.text = "+500 XP";
		
		button9.OnClick+=Button9Handler; 
		button9Text.text = "IAP purchase1";
		
		button10.OnClick+=Button10Handler; 
		button10Text.text = "kiip";
		
		button11.OnClick+=Button11Handler; 
		button11Text.text = "heyzap";
		
		button12.OnClick+=Button12Handler; 
		button12Text.text = "+Kill Boss";
		
		button13.OnClick+=Button13Handler; 
		button13Text.text = "VideoAd";
		
		button14.OnClick+=Button14Handler; 
		button14Text.text = "Spawn Big Boss";
		
		button15.OnClick+=Button15Handler; 
		button15Text.text = "Show Interstitial";
		
		button16.OnClick+=Button16Handler; 
		button16Text.text = "Fairy";
		
		button17.OnClick+=Button17Handler; 
		button17Text.text = "Finisher";
		
		button18.OnClick+=Button18Handler; 
		button18Text.text = "test int";
		
		button19.OnClick+=Button19Handler; 
		button19Text.text = "IAP special1";

		button20.OnClick+=Button20Handler; 
		button20Text.text = string.Empty;
		
		button21.OnClick+=Button21Handler; 
		button21Text.text = "Reset Objectives";
		
		button22.OnClick+=Button22Handler; 
		button22Text.text = "logOut";
		
		button23.OnClick+=Button23Handler; 
		button23Text.text = "HIDE ALL";
		
		button24.OnClick+=Button24Handler; 
		button24Text.text = "Unlock All Boss";
		
		button25.OnClick+=Button25Handler; 
		button25Text.text = "Spawn Tiny Boss";
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	void SetUpButtons()
	{

	}
	
	void Button1Handler()
	{
		// Each press adds 100000 gold and 10000 diamonds.
		Singleton<PlayerModel>.instance.AddGold(100000);
		Singleton<PlayerModel>.instance.AddDiamond(10000);
	}

	void Button2Handler()
	{
		// The call takes no count, so it is repeated 200 times per press.
		for(int i=0; i<200; ++i)
		{
			Singleton<PlayerModel>.instance.AddBossTrophy();
		}
	}

	void Button3Handler()
	{
		// Adds 10 to the count of every value Enum.GetValues returns for WeaponPartID, so new enum
		// members are covered with no change here.
		foreach( WeaponPartID weaponPartID in Enum.GetValues(typeof (WeaponPartID)) )
		{
			Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset( weaponPartID, 10 );
		}
	}

	void Button4Handler()
	{
		randomMatching = !randomMatching;
		MultiplayerController.instance.SetRandomMatching( randomMatching );
		Debug.LogError( randomMatching );
	}

	void Button5Handler()
	{
		Singleton<AdsModel>.instance.ShowRewardedVideo( AdsModel.VideoTrigger.Fairy );
	}

	void Button6Handler()
	{
		Caching.ClearCache();
	}
	
	void Button7Handler()
	{
		Singleton<WeaponModel>.instance.DO_NOT_USE_BuyAllWeapon(flipflop);
		flipflop = !flipflop;
	}

	void Button8Handler()
	{
		Singleton<PlayerModel>.instance.AddXP(500);
	}
	
	void Button9Handler()
	{
		string purchase = "GH:Buying ";
		// Builds "GH:Buying ," followed by the amount, which is logged and shown as a notification
		// before the purchase starts.
		purchase += "," + IAPModel.GetIAPAmount(IAPItem.diamonds1);
		Debug.Log(purchase);
		Singleton<NotificationModel>.instance.CreateNotification(purchase);
		
		Singleton<IAPModel>.instance.PurchaseIAP( IAPItem.diamonds1, PurchaseType.Unknown, string.Empty );
	}
	
	void Button10Handler()
	{
	}
	
	void Button11Handler()
	{
	}

	void Button12Handler()
	{
		Singleton<BossController>.instance.TEST_KillBoss( Singleton<BossController>.instance.GetLocalBoss() );
	}
	
	void Button13Handler()
	{
		Singleton<AdsModel>.instance.ShowNonRewardedVideo();
	}
	
	void Button14Handler()
	{
		// Asks the local boss's action machine to play CreateDuplicateBoss; Button25Handler does
		// the same with CreateTinyBoss.
		Singleton<BossController>.instance.GetLocalBoss().bossActionMachine.PlayState( BossActionStateID.CreateDuplicateBoss, null );
	}
	
	void Button15Handler()
	{
	}
	
	void Button16Handler()
	{
		Singleton<FairyController>.instance.TestFairy();
	}
	
	void Button17Handler()
	{
		// Runs the finisher on the boss nearest the world origin, then closes the main menu and
		// the options panel.
		Singleton<FinisherController>.instance.PerformFinisherSequence( Singleton<BossController>.instance.GetClosestBoss(Vector3.zero), true );
		
		Singleton<HUD>.instance.CloseMainMenu(false);
		CloseOptionsPanel();
	}
	
	void Button18Handler()
	{
	}
	
	void Button19Handler()
	{
		Singleton<IAPModel>.instance.PurchaseIAP( IAPItem.special1, PurchaseType.Unknown, "test" );
	}
	
	void Button20Handler()
	{
	}
	
	void Button21Handler()
	{
		Singleton<ObjectiveModel>.instance.ResetObjectives();
	}
	
	void Button22Handler()
	{
		Singleton<SecurityModel>.instance.LockPlayerOut();
		CloseOptionsPanel();
	}
	
	void Button23Handler()
	{
		// Destroys the whole panel object, so no button works again until it is recreated;
		// randomMatching keeps its value.
		Destroy(this.gameObject);
	}	
	
	void Button24Handler()
	{
		// Casts every integer from 2 through 184 (183 values) to BossID; values with no BossInfo
		// are logged and skipped, and the rest are unlocked one by one.
		for( int i=2; i<=184; i++ )
		{
			BossID bossID = (BossID)i;
			BossInfo bossInfo = Singleton<BossModel>.instance.GetBossInfo(bossID);
			if( bossInfo == null )
			{
				Debug.LogError("bossInfo not found:" + i);
				continue;
			}

			bossInfo.DONT_USE_YOU_USE_YOU_DIE();
			Debug.LogError( "unlocking boss:" + bossID);
		}
	}
	
	void Button25Handler()
	{
		Singleton<BossController>.instance.GetLocalBoss().bossActionMachine.PlayState( BossActionStateID.CreateTinyBoss, null );
	}

	void CloseOptionsPanel()
	{
		// GameObject.Find returns only an active object with this exact name, which Unity gives an
		// instantiated prefab by appending "(Clone)".
		Destroy(GameObject.Find( "OptionPanelPrefab(Clone)" ));
	}



}
