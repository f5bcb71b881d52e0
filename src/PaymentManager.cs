/*
 * Single entry point for in-app purchases. Awake attaches the Android or iOS backend, and Start
 * connects. The flow then runs through callbacks from the backend: OnConnected starts Restore on
 * success, OnRestored resumes a purchase queued while disconnected, and OnPurchased ends the
 * purchase. isCommunicating keeps Connect and Restore from overlapping, and isPurchaseing keeps
 * purchases from overlapping. While a purchase runs, DontTouch blocks input and game time is
 * paused.
 */
using UnityEngine;

public enum ItemID
{
	ITEM_DOWN		= 1,
	ITEM_RELIVE		= 2,
	ITEM_SHIELD		= 3,
	ITEM_HEALPOINT	= 4
}


public class PaymentManager : SingletonMonoBehaviour<PaymentManager>
{
	[SerializeField]
	GameObject DontTouch;

	public bool isCommunicating {
		get; private set;
	}

	public bool isPurchaseing {
		get; private set;
	}

	private PaymentControlBase currentPayment;

	private void Awake()
	{
		isCommunicating = false;
		isPurchaseing 	= false;

		// -1 means no purchase is waiting for the connection to finish.
		currentItemID 	= -1;

		// Every platform other than Android, the editor included, gets the iOS backend.
		if(Application.platform == RuntimePlatform.Android) {
			currentPayment = gameObject.AddComponent<PaymentControlForAndroid>();
		} 
		else {
			currentPayment = gameObject.AddComponent<PaymentControlForIOS>();
		}
	}

	void Start()
	{
		Connect();
	}

	public void Setup(GameObject dontTouch)
	{
		DontTouch = dontTouch;
	}

	public void Connect()
	{
		if(isCommunicating) {
			return;
		}

		isCommunicating = true;
		currentPayment.Connect();

	}

	private int currentItemID;

	public void purchase(int itemID)
	{
		if(isPurchaseing) {
			return;
		}

		isPurchaseing 	= true;

		// DontTouch must be assigned, in the inspector or through Setup, before any purchase. The
		// pause lasts until OnPurchased runs.
		DontTouch.SetActive(true);
		Time.timeScale = 0f;
		GameManager.StopTimer();

		if(!isConnected) 
		{
			// The item is kept so that OnRestored can buy it once the connect-then-restore chain
			// completes.
			currentItemID = itemID;
			currentPayment.Connect();
		}
		else {
			currentPayment.Purchase(itemID);
		}
	}

	public void consume(int itemID)
	{
	}

	public void Restore()
	{
		if(isCommunicating) {
			return;
		}

		isCommunicating = true;
		if(!isConnected) {
			currentPayment.Connect();
		} else {
			currentPayment.Restore();
		}
	}

	public bool isConnected {
		get {
			return currentPayment.isConnected;
		}
	}

	public bool isRestored {
		get {
			return currentPayment.isRestored;
		}
	}

	public bool isConnectAndRestored {
		get {
			return isConnected  &&  isRestored;
		}
	}

	public void OnConnected(bool isSuccess) {
		isCommunicating = false;

		if(isSuccess) {
			Restore();
		}
	}

	public void OnRestored(bool isSuccess) {
		isCommunicating = false;

		// Runs only for a purchase deferred by purchase() that is still in progress, and it
		// proceeds whatever isSuccess is.
		if(currentItemID != -1  &&  isPurchaseing) {
			int itemID = currentItemID;
			currentItemID = -1;
			currentPayment.Purchase(itemID);
		}
	}

	public void OnPurchased(bool isSuccess) {
		// isSuccess is not examined, so input and time are restored on success and on failure
		// alike.
		isPurchaseing 	= false;

		DontTouch.SetActive(false);
		Time.timeScale = 1f;
		GameManager.StartTimer();
	}

	public void ConsumeAllItems()
	{
	}
}


/// <summary>
/// Holds a store SKU, an item ID and a NumOfPer count, set once in the constructor.
/// </summary>
public class ItemData {
	public ItemData(string sku, int id, int per) {
		SKU			= sku;
		ID 			= id;
		NumOfPer 	= per;
	}

	public string SKU			{get; private set;}
	public int    ID			{get; private set;}
	public int    NumOfPer 		{get; private set;}
}
