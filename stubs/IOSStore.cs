// Stand-in for the iOS native store plug-in (StoreKit wrapper), used by PaymentControlForIOS.
// It takes no payment: loading the store succeeds, a purchase fails (state Failed with an error), and a
// restore finds only the products a test marked owned with the stand-in-only MarkOwnedForTest(productId).
// The manager object, the owned list and the delayed answers are StoreStandIn's.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ISN_Singleton<T> : StoreStandIn<T> where T : MonoBehaviour
{
	public static T instance { get { return Instance; } }
}

public enum InAppPurchaseState { Purchased, Restored, Deferred, Failed }

public class ISN_Error
{
	public ISN_Error(int code, string description) { Code = code; Description = description; }
	public int Code { get; private set; }
	public string Description { get; private set; }
}

public class ISN_Result
{
	public ISN_Result(ISN_Error error) { Error = error; }
	public ISN_Error Error { get; private set; }
	public bool IsSucceeded { get { return Error == null; } }
}

public class IOSStoreKitRestoreResult : ISN_Result
{
	public IOSStoreKitRestoreResult(ISN_Error error) : base(error) { }
}

public class IOSStoreKitResult : ISN_Result
{
	public IOSStoreKitResult(string productIdentifier, InAppPurchaseState state, ISN_Error error) : base(error)
	{
		ProductIdentifier = productIdentifier;
		State = state;
	}
	public string ProductIdentifier { get; private set; }
	public InAppPurchaseState State { get; private set; }
}

public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager>
{
	public static event Action<IOSStoreKitResult> OnTransactionComplete;
	public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete;
	public static event Action<ISN_Result> OnStoreKitInitComplete;
	public static event Action<bool> OnPurchasesStateSettingsLoaded;

	readonly List<string> _productIds = new List<string>();
	public List<string> Products { get; private set; } = new List<string>();
	public bool IsStoreLoaded { get; private set; }

	public void AddProductId(string productId)
	{
		if (!_productIds.Contains(productId)) _productIds.Add(productId);
	}

	public void RequestInAppSettingState()
	{
		Later(() => OnPurchasesStateSettingsLoaded?.Invoke(true));
	}

	public void LoadStore()
	{
		Later(() => {
			IsStoreLoaded = true;
			Products = new List<string>(_productIds);
			OnStoreKitInitComplete?.Invoke(new ISN_Result(null));
		});
	}

	public void BuyProduct(string productId)
	{
		Later(() => OnTransactionComplete?.Invoke(new IOSStoreKitResult(productId, InAppPurchaseState.Failed,
			new ISN_Error(2, "Payment cancelled: this store stand-in takes no payment"))));
	}

	public void RestorePurchases()
	{
		Later(() => {
			foreach (string id in new List<string>(_owned))
				OnTransactionComplete?.Invoke(new IOSStoreKitResult(id, InAppPurchaseState.Restored, null));
			OnRestoreComplete?.Invoke(new IOSStoreKitRestoreResult(null));
		});
	}
}
