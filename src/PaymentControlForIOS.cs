using UnityEngine;
using System;
using System.Collections.Generic;

#if UNITY_IOS
public class PaymentControlForIOS : PaymentControlBase
{
	//-----定数系-----
	public const string SKU_ITEM_001 = "junction.taptap.item_orb001";
	public const string SKU_ITEM_002 = "junction.taptap.item_orb002";
	public const string SKU_ITEM_003 = "junction.taptap.item_orb003";
	public const string SKU_ITEM_004 = "junction.taptap.item_orb004";


	public static ItemData ITEM_001  = new ItemData(SKU_ITEM_001, (int)ItemID.ITEM_DOWN, 3);
	public static ItemData ITEM_002  = new ItemData(SKU_ITEM_002, (int)ItemID.ITEM_RELIVE, 7);
	public static ItemData ITEM_003  = new ItemData(SKU_ITEM_003, (int)ItemID.ITEM_SHIELD, 15);
	public static ItemData ITEM_004  = new ItemData(SKU_ITEM_004, (int)ItemID.ITEM_HEALPOINT, 25);

	private static Dictionary<int, ItemData> DIC_ITEMS = new Dictionary<int, ItemData>() {
		{ (int)ItemID.ITEM_DOWN,		ITEM_001 },
		{ (int)ItemID.ITEM_RELIVE,		ITEM_002 },
		{ (int)ItemID.ITEM_SHIELD,		ITEM_003 },
		{ (int)ItemID.ITEM_HEALPOINT,	ITEM_004 }
	};

	//-----関数系-----

	protected override void Awake()
	{
		_purchaseing = false;
		isPurchaseStateSettingLoaded 	= false;
		isPurchaseStateSetting 			= false;

		foreach (var item in DIC_ITEMS.Values) {
			ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(item.SKU);
		}

		IOSInAppPurchaseManager.OnTransactionComplete			+= OnTransactionComplete;
		IOSInAppPurchaseManager.OnPurchasesStateSettingsLoaded	+= OnPurchasesStateSettingsLoaded;
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.RequestInAppSettingState();
	}

	public override void Connect()
	{
		if(!ISN_Singleton<IOSInAppPurchaseManager>.Instance.IsStoreLoaded) {
			IOSInAppPurchaseManager.OnStoreKitInitComplete 		+= OnStoreKitInitComplete;
			ISN_Singleton<IOSInAppPurchaseManager>.Instance.LoadStore();
		}
	}
	
	public override void Restore()
	{
		RestoreList.Clear();
		_isRestored = false;

		IOSInAppPurchaseManager.OnRestoreComplete				+= OnRestoreComplete;
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.RestorePurchases();
	}

	public override void Purchase(int itemID)
	{
		_purchaseing = true;
		_purchaseAfterRestoreRequest	= false;
		string SKU = DIC_ITEMS[itemID].SKU;
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.BuyProduct(SKU);
	}

	public void Consume(int itemID)
	{
	}

	public override bool isConnected
	{
		get {
			return ISN_Singleton<IOSInAppPurchaseManager>.Instance.IsStoreLoaded;
		}
	}

	public override bool isRestored
	{
		get {
			return _isRestored;
		}
	}

	//-----非公開系-----

	private static bool 	   _purchaseing;
	private static bool 	   _purchaseAfterRestoreRequest;
	private static List<IOSStoreKitResult> RestoreList = new List<IOSStoreKitResult>();

	public static bool isPurchaseStateSettingLoaded
	{
		get; private set;
	}

	public static bool isPurchaseStateSetting
	{
		get; private set;
	}

	private static bool _isRestored;
	
	private static void OnProcessingPurchasedProduct() {

		RestoreList.Clear ();

		IOSInAppPurchaseManager.OnRestoreComplete				+= OnRestoreComplete;
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.RestorePurchases();
	}

	private static void UnlockProducts(string productIdentifier)
	{
		switch(productIdentifier) {
		case SKU_ITEM_001:
			GameManager._shopItemStatus.statusList[DIC_ITEMS[(int)ItemID.ITEM_DOWN].ID - 1]._isUnlock = true;
			break;
		case SKU_ITEM_002:
			GameManager._shopItemStatus.statusList[DIC_ITEMS[(int)ItemID.ITEM_RELIVE].ID - 1]._isUnlock = true;
			break;
		case SKU_ITEM_003:
			GameManager._shopItemStatus.statusList[DIC_ITEMS[(int)ItemID.ITEM_SHIELD].ID - 1]._isUnlock = true;
			break;
		case SKU_ITEM_004:
			GameManager._shopItemStatus.statusList[DIC_ITEMS[(int)ItemID.ITEM_HEALPOINT].ID - 1]._isUnlock = true;
			break;
		}
	}

	private static void OnTransactionComplete(IOSStoreKitResult result) {
		switch(result.State) {
		case InAppPurchaseState.Purchased:
			break;
		case InAppPurchaseState.Restored:
			RestoreList.Add(result);
			break;
		case InAppPurchaseState.Deferred:
			break;
		case InAppPurchaseState.Failed:
			break;
		}

		if(_purchaseing) {
			_purchaseing = false;
			_purchaseAfterRestoreRequest = true;

			OnProcessingPurchasedProduct();
		}

		if (result.State == InAppPurchaseState.Failed) {
			IOSPopup("Transaction Failed", "Error code: " + result.Error.Code + "\n" + "Error description:" + result.Error.Description);
		} else {		
			IOSPopup("Store Kit Response", "product " + result.ProductIdentifier + " state: " + result.State.ToString() );
		}
	}

	private static void OnRestoreComplete(IOSStoreKitRestoreResult res) {
		IOSInAppPurchaseManager.OnRestoreComplete	-= OnRestoreComplete;

		if(res.IsSucceeded  ||  res.Error.Code == 6) {
			_isRestored = true;

			string message = "Restore Compleated";
			if(res.Error != null) {
				message += " (Code=" + res.Error.Code + ")";
			}

			IOSPopup("Success", message);

			// リストア開始時にすべて未解禁扱いとし、完了後に解禁されている商品を解禁扱い
			foreach (ShopItemStatus status in GameManager._shopItemStatus.statusList) {
				status._isUnlock = false;
			}

			foreach (IOSStoreKitResult result in RestoreList) {
				UnlockProducts(result.ProductIdentifier);
			}
		} else {
			_isRestored = false;
			IOSPopup("Error: " + res.Error.Code, res.Error.Description);
		}

		PaymentManager.Instance.OnRestored(res.IsSucceeded);

		// ペイメント開始時のリストア要求時はさらに、支払いフローに入る
		if(_purchaseAfterRestoreRequest) {
			_purchaseAfterRestoreRequest = false;

			PaymentManager.Instance.OnPurchased(res.IsSucceeded);
		}
	}

	private static void OnStoreKitInitComplete(ISN_Result result) {
		IOSInAppPurchaseManager.OnStoreKitInitComplete 		-= OnStoreKitInitComplete;

		if(result.IsSucceeded) {
			IOSPopup ("StoreKit Init Succeeded", "Available products count: " + ISN_Singleton<IOSInAppPurchaseManager>.instance.Products.Count);		
		} else {
			IOSPopup ("StoreKit Init Failed", "Error code: " + result.Error.Code + "\n" + 
			          "Error description:" + result.Error.Description);
		}
		
		if(result.IsSucceeded) {
			PaymentManager.Instance.OnConnected(result.IsSucceeded);
		}
	}

	private static void OnPurchasesStateSettingsLoaded(bool IsInAppPurchasesEnabled) {
		isPurchaseStateSettingLoaded = true;
		isPurchaseStateSetting = IsInAppPurchasesEnabled;
	}

	public static void IOSPopup(string title, string message) {
	}
}
#endif
