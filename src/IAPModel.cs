using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class IAPModel : Singleton<IAPModel>, ISavable, IStoreListener
{
	public delegate void IAPLoadedDelegate();
	public static IAPLoadedDelegate iAPLoadedDelegate;

	// delegates
	public System.Action<IAPProduct, Dictionary<string, object>> IAPPurchasedDelegate;
	public System.Action<IAPProduct> IAPPurchaseFailedDelegate;

	private string[] allIAPProductIdentifiers = new string[GameConstants.IAP_TYPE_COUNT];
	private Dictionary<IAPItem, int> allRewardedIAPs = new Dictionary<IAPItem, int> (); // key: iap item, value: rewarded times
	private bool backUpIAPChecked = false;
	PurchaseType lastIAPConvertType = PurchaseType.Bank;
	string lastConvertNote = string.Empty;


	// IAP section
	private static IStoreController          m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider        m_StoreExtensionProvider;   // The store-specific Purchasing subsystems.

	private bool isFirstTimePurchase = false;
	private Dictionary<string, IAPProduct> allIAPProducts = new Dictionary<string, IAPProduct> ();


	// Properties
	/// <summary>
	/// need to wait until the flag becomes true to resume prompt popup
	/// </summary>
	/// <value><c>true</c> if IAPs are loaded; otherwise, <c>false</c>.</value>
	public bool iAPModelInitialized {
		get;
		private set;
	}
	/// <summary>
	/// Gets the number of iaps a player had ever made
	/// </summary>
	/// <value>The iap purchase count.</value>
	public int iapPurchaseCount {
		get;
		private set;
	}
	/// <summary>
	/// Gets the iap spending in USD.
	/// </summary>
	/// <value>The iap spending in USD.</value>
	public float iapSpendingInUSD {
		get;
		private set;
	}
	/// <summary>
	/// The diamond count that rewarded by server.
	/// </summary>
	public int serverRewardedDiamondCount {
		get;
		private set;
	}

	public static bool IsInitialized {
		get {
			return m_StoreController != null && m_StoreExtensionProvider != null;
		}
	}

	void Start()
	{
		InitIAP ();
		// The flag is cleared after InitIAP starts initialization; the store callback sets it true
		// later.
		iAPModelInitialized = false;
	}

	void OnDestroy()
	{
	}


	void Update()
	{
	}

	public SaveDict GetSaveDict()
	{
		var tSaveDict = new SaveDict();

		tSaveDict.Add ("iapPurchaseCount", iapPurchaseCount);
		tSaveDict.Add ("iapSpendingInUSD", iapSpendingInUSD);
		tSaveDict.Add ("allRewardedIAPs", allRewardedIAPs);
		tSaveDict.Add ("serverRewardedDiamondCount", serverRewardedDiamondCount);

		//for analytics purposes
		tSaveDict.Add ("lastIAPConvertType", lastIAPConvertType);
		tSaveDict.Add ("lastConvertNote", lastConvertNote);

		return tSaveDict;
	}

	public void LoadSaveDict(SaveDict saveDict)
	{
		iapPurchaseCount = saveDict.GetValueOrDefault<int>("iapPurchaseCount", 0);
		iapSpendingInUSD = saveDict.GetValueOrDefault<float>("iapSpendingInUSD", 0f);
		// A missing entry gives an empty dictionary, so every item then counts as never rewarded.
		allRewardedIAPs = saveDict.GetValueOrEmpty<Dictionary<IAPItem, int>>("allRewardedIAPs");
		serverRewardedDiamondCount = saveDict.GetValueOrDefault<int>("serverRewardedDiamondCount", 0);

		lastIAPConvertType = saveDict.GetValueOrDefault<PurchaseType>("lastIAPConvertType", PurchaseType.Unknown);
		lastConvertNote = saveDict.GetValueOrDefault<string>("lastConvertNote", string.Empty);
	}



	// IAP section
	/// <summary>
	/// Called when Unity IAP is ready to make purchases, this method could be called more than once. Persist them for later use
	/// </summary>
	/// <param name="controller">Controller.</param>
	/// <param name="extensions">Extensions.</param>
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		iAPModelInitialized = true;
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;

		// The product map is rebuilt on every call, since this callback can run more than once.
		allIAPProducts = new Dictionary<string, IAPProduct> ();

		var tProdArray = controller.products.all;
		foreach (var tProduct in tProdArray) {
			allIAPProducts.Add (tProduct.definition.id, new IAPProduct (tProduct));
		}

		if (iAPLoadedDelegate != null) {
			iAPLoadedDelegate ();
		}
		
	}
	/// <summary>
	/// Called when IAP initialization failed. This only means the IAP procedure has failed, not IAP purchasing operation. Reason will be provided.
	/// </summary>
	/// <param name="error">Error.</param>
	public void OnInitializeFailed (InitializationFailureReason error)
	{
		Debug.LogError ("GH: IAP OnInitializeFailed InitializationFailureReason: " + error);
	}

	/// <summary>
	/// Process the completed transaction. The receipt of this transaction will be verified by the server.
	/// </summary>
	/// <returns>The purchase.</returns>
	/// <param name="e">The elpsed, event args.</param>
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
	{
		Debug.Log ("GH: IAP purchased successfully, validating receipt...");
		VerifyIAPReceipt (e);
		// Returning Pending keeps the transaction open in Unity IAP until ConfirmPendingPurchase
		// is called after the server answers, so a purchase whose verification never succeeds is
		// not confirmed here.
		return PurchaseProcessingResult.Pending;
	}

	public void OnPurchaseFailed (Product i, PurchaseFailureReason p)
	{
		Debug.LogError (String.Format ("GH: Failed to purchase product <{0}>: {1}", i.definition.id, p.ToString ()));
		if (IAPPurchaseFailedDelegate != null) {
			IAPPurchaseFailedDelegate (GetIAPProduct (i.definition.id));
		}
	}




	/// <summary>
	/// Init Unity IAP.
	/// </summary>
	private void InitIAP ()
	{
		// Skips setup when a store controller from an earlier instance still exists, as both
		// fields are static.
		if (IsInitialized) {
			return;
		}

		var tBuilder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());

		// add IAP product info into IAP builder
		foreach (IAPItem tIAPItem in Enum.GetValues (typeof(IAPItem))) {
			tBuilder.AddProduct (GetIAPIdentifier (tIAPItem), ProductType.Consumable);
		}

		// initialize Unity IAP
		UnityPurchasing.Initialize (this, tBuilder);

	}


	public static string GetIAPIdentifier (IAPItem iIAPItem)
	{
		string tIdentifier = string.Empty;
		
		tIdentifier = GameModel.bundleIdentifier + "." + iIAPItem.ToString ();
		
		return tIdentifier;
	}

	public IAPProduct GetIAPProduct (IAPItem item)
	{
		return GetIAPProduct (GetIAPIdentifier (item));
	}

	public IAPProduct GetIAPProduct (string productID)
	{
		if (allIAPProducts.ContainsKey (productID)) {
			return allIAPProducts [productID];
		} else {
			Debug.LogError ("IAP not found: " + productID);
			return null;
		}
	}

	public string GetFormattedPrice (IAPItem item)
	{
		var id = GetIAPIdentifier (item);
		if (allIAPProducts.ContainsKey (id)) {
			return allIAPProducts [id].formattedPrice;
		} else {
			return "PURCHASE";
		}
	}

	/// <summary>
	/// Initiate an iPurchase by IAPItem
	/// </summary>
	/// <param name="item">item to purchase.</param>
	/// <param name="_purchaseType">_purchase type</param>
	/// <param name="_itemName">_item name.</param>
	public void PurchaseIAP (IAPItem item, PurchaseType _purchaseType, string _itemName)
	{
		//hacking analytics data
		lastIAPConvertType = _purchaseType;
		lastConvertNote = _itemName;

		if (!IsInitialized) {
			Debug.LogError ("Shop not initialized yet");
			return;
		}

		string tProductID = GetIAPIdentifier (item);
		if (allIAPProducts.ContainsKey (tProductID)) {
			Product tProductToBuy = allIAPProducts [tProductID].unityIAPProduct;
			// ask Unity IAP to initiate purchase
			if (tProductToBuy != null && tProductToBuy.availableToPurchase) {
				m_StoreController.InitiatePurchase (tProductToBuy);
			}
		} else {
			Debug.LogError ("IAP item does not exist: " + item);
		}
	}

	private void VerifyIAPReceipt (PurchaseEventArgs args)
	{
		// The receipt is decoded as JSON; if it does not decode to a dictionary nothing is sent
		// and the purchase stays pending.
		var receipt = MiniJson.JsonDecode (args.purchasedProduct.receipt) as Dictionary<string, object>;
		if (receipt != null) {
			string tTransactionID = string.Empty;
			string tReceiptString = string.Empty;
			if (receipt.ContainsKey ("TransactionID")) {
				// TransactionID and the payload's json field default to empty strings when
				// missing.
				tTransactionID = receipt ["TransactionID"].ToString ();
			}
			if (receipt.ContainsKey ("Payload")) {
				var receiptPayload = MiniJson.JsonDecode (receipt ["Payload"].ToString ()) as Dictionary<string, object>;
				if (receiptPayload.ContainsKey ("json")) {
					tReceiptString = receiptPayload ["json"].ToString ();
				}	
			}

			if(GameModel.isAmazonAppStore){
				ServerAPI.VerifyReceiptAmazon (tTransactionID, args.purchasedProduct.definition.id, 
				                               AccountModel.GetAdvertisingID (), tReceiptString, 
				                               new RequestFinishedDelegate (Singleton<IAPModel>.instance.VerifyReceiptHander), args.purchasedProduct);
			}else{
				ServerAPI.VerifyReceiptAndroid (tTransactionID, args.purchasedProduct.definition.id, 
				                                AccountModel.GetAdvertisingID (), tReceiptString, 
				                                new RequestFinishedDelegate (Singleton<IAPModel>.instance.VerifyReceiptHander), args.purchasedProduct);
			}
				
		}
	}

	public bool IsPlayerVERYCheap ()
	{
		// True only for players with no purchases who reached the server-set level threshold.
		if (iapPurchaseCount <= 0 && (int)PlayerModel.instance.level >= ServerVarsModel.veryCheapPlayerLevel) {
			return true;
		}
		return false;
	}

	public bool IsPlayerCheap ()
	{
		if (iapPurchaseCount <= 0 && (int)PlayerModel.instance.level >= ServerVarsModel.cheapPlayerLevel) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Parse and process the purchases by server.
	/// </summary>
	/// <param name="iServerListString">server purchases for current profile.</param>
	/// <param name="iNeedToForceSyncAndNotRewardIAP">If set to <c>true</c> means to override data in local, based on server's all purchases data.</param>
	public void SyncServerPurchasesByString (string iServerListString, bool iNeedToForceSyncAndNotRewardIAP = false)
	{
		if (GameModel.isTestMode) {
			Debug.Log ("GH:SyncServerPurchases:" + iServerListString);
		}
		// A null or empty list returns before any local record is touched, so it never clears
		// local counts.
		if (iServerListString == null || iServerListString.Length < 1) {
			return;
		}

		// get all server response purchases
		Dictionary<IAPItem, int> tServerPurchases = new Dictionary<IAPItem, int> ();
		// Each comma separated entry is one purchase, so "diamonds1,diamonds1,special1" counts
		// diamonds1 twice and special1 once. Entries that do not parse as an IAPItem are skipped.
		string[] tDataArray = iServerListString.Split (',');
		for (int i = 0; i < tDataArray.Length; i++) {
			var obj = Utils.GetEnum (typeof(IAPItem), tDataArray [i]);
			if (obj == null) {
				Debug.LogError (tDataArray [i] + " is not a valid iap item");
				continue;
			}
			IAPItem tIAPItem = (IAPItem)obj;
			if (tServerPurchases.ContainsKey (tIAPItem)) {
				tServerPurchases [tIAPItem] += 1;
			} else {
				tServerPurchases [tIAPItem] = 1;
			}
		}

		// process purchases either override local or compensate locally lost purchases
		for (int i = 0; i < GameConstants.IAP_TYPE_COUNT; i++) {
			IAPItem tIAPItem = (IAPItem)i;
			int tServerTimes = 0;
			if (tServerPurchases.ContainsKey (tIAPItem)) {
				tServerTimes = tServerPurchases [tIAPItem];
			}
			int tLocalTimes = 0;
			if (allRewardedIAPs.ContainsKey (tIAPItem)) {
				tLocalTimes = allRewardedIAPs [tIAPItem];
			}

			// knock out times and reward this time's IAP((tLocalTimes-tServerTimes)*IAP)
			if (iNeedToForceSyncAndNotRewardIAP) {
				// override local IAP records
			} else if (tServerTimes > tLocalTimes) {
				// RewardIAP also increments allRewardedIAPs for the item, but the assignment below
				// overwrites that with the server count.
				for (int j = 0; j < tServerTimes - tLocalTimes; j++) {
					RewardIAP (tIAPItem);
				}
			}
			// The local count is always set to the server count, also when forcing a sync or when
			// local is higher. Example: local 3 and server 2 gives no reward and leaves local at
			// 2; local 1 and server 3 rewards twice and leaves 3.
			allRewardedIAPs [tIAPItem] = tServerTimes;

		}
	}

	/// <summary>
	/// Record every iap that awarded to player in current profile with a count number.
	/// </summary>
	/// <param name="iIAPItem">the iap item.</param>
	public void SaveRewardedIAP (IAPItem iIAPItem)
	{
		if (allRewardedIAPs.ContainsKey (iIAPItem)) {
			allRewardedIAPs [iIAPItem] += 1;
		} else {
			allRewardedIAPs [iIAPItem] = 1;
		}
	}

	private void IAPProductInitializaedHandler ()
	{
		iAPModelInitialized = true;
		if (iAPLoadedDelegate != null) {
			iAPLoadedDelegate ();
		}
	}

	/// <summary>
	/// provides for the widest range of value packs across different spends; 
	/// </summary>
	public IAPItem GetValueDiamondPack (int needAmount)
	{
		// percentage based distrubution favoring decent amounts of diamonds for those that are willing to spend
		var rand = UnityEngine.Random.value;
		// About 25% of calls pick diamonds4 and a further 30% diamonds5, each only if that pack
		// covers the need; everything else falls back to diamonds6.
		if (rand < 0.25f && needAmount < GetIAPAmount (IAPItem.diamonds4)) {
			return IAPItem.diamonds4;
		}
		if (rand < 0.55f && needAmount < GetIAPAmount (IAPItem.diamonds5)) {
			return IAPItem.diamonds5;
		}

		return IAPItem.diamonds6;
	}

	/// <summary>
	/// provides the smallest pack that covers the needed amount; 
	/// </summary>
	public IAPItem GetCheapDiamondPack (int needAmount)
	{
		// Uses a strict less-than, so a need equal to a pack's amount moves to the next pack;
		// diamonds6 is returned even if it does not cover the need.
		if (needAmount < GetIAPAmount (IAPItem.diamonds1)) {
			return IAPItem.diamonds1;
		}
		if (needAmount < GetIAPAmount (IAPItem.diamonds2)) {
			return IAPItem.diamonds2;
		}
		if (needAmount < GetIAPAmount (IAPItem.diamonds3)) {
			return IAPItem.diamonds3;
		}
		if (needAmount < GetIAPAmount (IAPItem.diamonds4)) {
			return IAPItem.diamonds4;
		}
		if (needAmount < GetIAPAmount (IAPItem.diamonds5)) {
			return IAPItem.diamonds5;
		}

		return IAPItem.diamonds6;
	}


	public bool isIAPSalesOn {
		get;
		private set;
	}

	public void ShowBankPanel ()
	{
		if (GameModel.isBetaBuild) {
			return;
		}
		
	}

	public static string GetDefaultIAPTitle (IAPItem iIAPItem)
	{
		string tString = string.Empty;
		
		tString = GetIAPAmount (iIAPItem) + " " + LocalizationModel.instance.GetLocalizedString ("DIAMONDS");
		
		return tString;
	}

	public static string GetDefaultIAPDescription (IAPItem iIAPItem)
	{
		string tString = string.Empty;
		
		tString = GetAdsOffString (iIAPItem);
		
		return tString;
	}

	/// <summary>
	/// Gets default iap price in USD.
	/// </summary>
	/// <returns>The iap price in USD.</returns>
	/// <param name="iIAPItem">I AP item.</param>
	public static float GetDefaultIAPPriceInUSD (IAPItem iIAPItem)
	{
		// Items without a case give 0 USD.
		float tPriceInUSD = 0;
		
		switch (iIAPItem) {
		case IAPItem.diamonds1:
			tPriceInUSD = 1.99f;
			break;
		case IAPItem.diamonds2:
			tPriceInUSD = 4.99f;
			break;
		case IAPItem.diamonds3:
			tPriceInUSD = 9.99f;
			break;
		case IAPItem.diamonds4:
			tPriceInUSD = 24.99f;
			break;
		case IAPItem.diamonds5:
			tPriceInUSD = 49.99f;
			break;
		case IAPItem.diamonds6:
			tPriceInUSD = 99.99f;
			break;
		//#### special ####
		case IAPItem.special1:
			tPriceInUSD = 9.99f;
			break;
		}
		
		return tPriceInUSD;
	}

	public static int GetIAPAmount (IAPItem iIAPItem)
	{
		// Items without a case here give 0 diamonds.
		int iapAmount = 0;
		if (iIAPItem == IAPItem.diamonds1) {
			iapAmount = ServerVarsModel.iapRewards [0];
		} else if (iIAPItem == IAPItem.diamonds2) {
			iapAmount = ServerVarsModel.iapRewards [1];
		} else if (iIAPItem == IAPItem.diamonds3) {
			iapAmount = ServerVarsModel.iapRewards [2];
		} else if (iIAPItem == IAPItem.diamonds4) {
			iapAmount = ServerVarsModel.iapRewards [3];
		} else if (iIAPItem == IAPItem.diamonds5) {
			iapAmount = ServerVarsModel.iapRewards [4];
		} else if (iIAPItem == IAPItem.diamonds6) {
			iapAmount = ServerVarsModel.iapRewards [5];
		} else if (iIAPItem == IAPItem.special1) {
			iapAmount = ServerVarsModel.specialIAPRewards [0];
		}

		return iapAmount;
	}

	public static string GetAdsOffString (IAPItem iIAPItem)
	{
		string tString = LocalizationModel.instance.GetLocalizedString ("NO_ADS");
		
		return tString;
	}

	/// <summary>
	/// Rewards the IA.
	/// </summary>
	/// <param name="iIAPItem">I AP item.</param>
	private void RewardIAP (IAPItem iIAPItem)
	{
		int tIAPValue = GetIAPAmount (iIAPItem);
		string tTitle = LocalizationModel.instance.GetLocalizedString ("IAP_PURCHASED_TITLE");
		string tDescription = LocalizationModel.instance.GetLocalizedString ("IAP_PURCHASED_DESCRIPTION");
		tDescription = Utils.ReplaceStringInString (tDescription, "[XXX]", string.Empty + tIAPValue);
		
		// Fifteen diamonds of the pack are taken out of the direct grant and dropped on the stage
		// instead, so the player still gets the full pack amount in total.
		int tMainCurrencyReward = 15;

		Singleton<IAPModel>.instance.SaveRewardedIAP (iIAPItem);

		if (iIAPItem == IAPItem.special1) {
			Singleton<PlayerModel>.instance.AddDiamond (tIAPValue - tMainCurrencyReward);
			Singleton<PlayerModel>.instance.AddGold (ServerVarsModel.specialIAPCoinRewards [0]);
			Singleton<PlayerModel>.instance.AddHeart (ServerVarsModel.specialIAPHeartRewards [0]);
			// give parts of every gun
			for(int gunId = 1; gunId <= 15; gunId++)
				Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset((WeaponPartID)(gunId), 1);
			tDescription = LocalizationModel.instance.GetLocalizedString ("STARTER_PACK");
			Singleton<HUD>.instance.storePanel.GetComponent<StorePanel>().RemoveStarterPackButton();
		} else {
			Singleton<PlayerModel>.instance.AddDiamond (tIAPValue - tMainCurrencyReward);
		}
		
		Singleton<NotificationModel>.instance.CreateNotification (tDescription);
		Singleton<StageController>.instance.DropDiamonds (tMainCurrencyReward, Vector2.zero, true);
		
		iapPurchaseCount += 1;
		// Spending uses the fixed USD prices below, not the store's localized price.
		iapSpendingInUSD += GetDefaultIAPPriceInUSD (iIAPItem);

		CheckIfNeedToShowFirstPurchaseMessage ();

		// Restarting the coroutine delays the save by 0.5 s after the last reward, so several
		// rewards from one sync save once.
		StopCoroutine ("SaveSoon");
		StartCoroutine ("SaveSoon");
	}


	public bool BoughtStarterPack()
	{
		int boughtStarterPackCount = 0;
		allRewardedIAPs.TryGetValue (IAPItem.special1, out boughtStarterPackCount);
		return boughtStarterPackCount > 0;
	}


	private IEnumerator SaveSoon ()
	{
		yield return new WaitForSeconds (0.5f);
		SaveModel.instance.Save (false);
	}
	
	private void ShowCustomizationUnlockedButtonHandler (PanelScript iPanelScript)
	{
		Singleton<NotificationModel>.instance.CreateNotification (LocalizationModel.instance.GetLocalizedString ("UNLOCKED_CUSTOMIZATIONS"));
	}


	public static IAPItem GetIAPItemFromProductIdentifier (string iIdentifier)
	{
		string tBundleIdentifier = GameModel.bundleIdentifier;
		
		int tLength = tBundleIdentifier.Length;
		// Assumes the identifier is the bundle identifier, one separator character, then the enum
		// name, as built by GetIAPIdentifier.
		string tProductName = iIdentifier.Substring (tLength + 1);
		
		return (IAPItem)Utils.GetEnum (typeof(IAPItem), tProductName);
	}
	
	private void VerifyReceiptHander (ServerResponse result)
	{
		if (result.IsSuccess) {
			
			// The purchase is confirmed on any successful server response, even when
			// purchase_valid is false; rewards come only from the sync that follows, never
			// directly from this purchase.
			m_StoreController.ConfirmPendingPurchase ((Product)result.Sender);
			bool purchaseResultValid = result.GetBool ("purchase_valid", false);
			
			string tAllIAPsFromServer = result.GetString ("all_purchases");
			
			// Rewards are granted only through this sync: each item the server lists more times
			// than it is recorded locally is rewarded once per missing count.
			SyncServerPurchasesByString (tAllIAPsFromServer);
			
			if (purchaseResultValid) {
				Product iapProduct = (Product)result.Sender;
				var iapProductReceipt = MiniJson.JsonDecode (iapProduct.receipt) as Dictionary<string, object>;
				
				string tReceipt = string.Empty;
				string tSignatur = string.Empty;
				
				if (iapProductReceipt != null && iapProductReceipt.ContainsKey ("Payload")) {
					
					tReceipt = iapProductReceipt ["Payload"].ToString ();
					if(!GameModel.isAmazonAppStore){				
						var receiptPayload = MiniJson.JsonDecode (tReceipt) as Dictionary<string, object>;
						if (receiptPayload != null && receiptPayload.ContainsKey ("json")) {
							
							tReceipt = receiptPayload ["json"].ToString ();
							tSignatur = receiptPayload ["signature"].ToString ();
						}
					} else {
						var receiptPayload = MiniJson.JsonDecode (tReceipt) as Dictionary<string, object>;
						if (receiptPayload != null && receiptPayload.ContainsKey ("receiptId") && receiptPayload.ContainsKey ("userId")) {
							tReceipt = receiptPayload ["receiptId"].ToString ();
						}
					}
				
					AnalyticsModel.instance.LogIAP (GetIAPItemFromProductIdentifier (iapProduct.definition.id), 
					                                iapProduct.metadata.isoCurrencyCode, 
					                                iapProduct.metadata.localizedPrice, 
				                                tReceipt, tSignatur, 
				                                lastIAPConvertType, lastConvertNote);
				}
			}
		}
	}

	/// <summary>
	/// if the user is a new player and has not seen the first purchase msg yet, will show the msg to him/her
	/// </summary>
	public void CheckIfNeedToShowFirstPurchaseMessage ()
	{
		if (!GameModel.instance.firstPurchaseMsgShown && iapPurchaseCount > 0) {
			// show message
			string tMsg = LocalizationModel.instance.GetLocalizedString ("FIRST_PURCHASE_MESSAGE");
			PanelModel.instance.CreateAlertPanel (string.Empty, tMsg, AlertPanelSize.Normal);
			GameModel.instance.firstPurchaseMsgShown = true;
		}
	}
	
	
	private IEnumerator SetAbleToCheckBackUpIAPAgainSoon ()
	{
		// After 15 seconds the backup check flag is cleared so it can run again.
		yield return new WaitForSeconds (15);
		backUpIAPChecked = false;
	}
	
	private Dictionary<string, object> CreateIAPSenderObject (string iIdentifier, string iReceipt, string iSignature)
	{
		Dictionary<string, object> tDictionary = new Dictionary<string, object> ();
		tDictionary ["identifier"] = iIdentifier;
		tDictionary ["receipt"] = iReceipt;
		tDictionary ["signature"] = iSignature;
		return tDictionary;
	}
	
	
}



/// <summary>
/// A data container to save an IAP products's data for cache purpose
/// </summary>
public class IAPProduct
{


	// Constructor
	public IAPProduct (Product product)
	{
		iapItem = IAPModel.GetIAPItemFromProductIdentifier (product.definition.id);
		unityIAPProduct = product;
		productID = product.definition.id;
		price = product.metadata.localizedPrice;
		formattedPrice = product.metadata.localizedPriceString;
		currencyCode = product.metadata.isoCurrencyCode;
		title = product.metadata.localizedTitle;
		description = product.metadata.localizedDescription;
	}


	// Properties
	/// <summary>
	/// Gets the iap item on the app store and in game logic
	/// </summary>
	/// <value>The iap item.</value>
	public IAPItem iapItem { get; private set; }
	/// <summary>
	/// The Unity IAP based data structure that contains all the detail info of one specific iap
	/// </summary>
	public Product unityIAPProduct { get; private set; }
	/// <summary>
	/// IAP product's identifier
	/// </summary>
	public string productID { get; private set; }
	/// <summary>
	/// The actual price of the product
	/// </summary>
	public decimal price { get; private set; }
	/// <summary>
	/// The String type price with the symbol associated with the product
	/// </summary>
	public string formattedPrice { get; private set; }
	/// <summary>
	/// Currency code
	/// </summary>
	public string currencyCode { get; private set; }
	/// <summary>
	/// The product's title display on the app store
	/// </summary>
	public string title { get; private set; }
	/// <summary>
	/// The description of the product
	/// </summary>
	public string description { get; private set; }

	public override string ToString ()
	{
		return string.Format ("[IAPProduct: iapItem={0}, unityIAPProduct={1}, productID={2}, price={3}, formattedPrice={4}, currencyCode={5}, title={6}, description={7}]", iapItem, unityIAPProduct, productID, price, formattedPrice, currencyCode, title, description);
	}
}
