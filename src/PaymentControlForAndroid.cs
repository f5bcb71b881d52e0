/*
 * Wraps Android billing for the shop: Connect, Restore and Purchase go through AndroidBilling, and
 * each result is reported back to PaymentManager. A purchase always ends with a restore, whatever
 * its own result. The restore callback rebuilds every shop item's unlock flag from the owned SKUs,
 * then reports the purchase using the restore's success.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaymentControlForAndroid : PaymentControlBase
{
	//-----定数系-----
	private static Dictionary<int, string> DIC_SKUS = new Dictionary<int, string>() {
		{ (int)ItemID.ITEM_DOWN,		"junction.taptap.item_orb001" },
		{ (int)ItemID.ITEM_RELIVE,		"junction.taptap.item_orb002" },
		{ (int)ItemID.ITEM_SHIELD,		"junction.taptap.item_orb003" },
		{ (int)ItemID.ITEM_HEALPOINT,	"junction.taptap.item_orb004" }
	};

	//-----関数系-----

	protected override void Awake()
	{
		_isRestored = false;
		_purchaseAfterRestoreRequest = false;
	}

	public override void Connect()
	{
		if(!isConnected) {
			AndroidBilling.Instance.Connect(isSuccess => PaymentManager.Instance.OnConnected(isSuccess));
		}
	}

	public override void Restore()
	{
		_isRestored = false;
		AndroidBilling.Instance.Restore(OnRestoreComplete);
	}

	public override void Purchase(int itemID)
	{
		_purchaseAfterRestoreRequest = false;
		// 結果によらず、リストアで解禁状態を取り直してから支払いフローを終える
		AndroidBilling.Instance.Purchase(DIC_SKUS[itemID], isSuccess => {
			// The flag is set before Restore, so OnRestoreComplete (the restore's callback) also
			// reports the purchase. An itemID that is not in DIC_SKUS throws KeyNotFoundException
			// before anything is sent.
			_purchaseAfterRestoreRequest = true;
			Restore();
		});
	}

	public override bool isConnected
	{
		get {
			return AndroidBilling.Instance.IsConnected;
		}
	}

	public override bool isRestored
	{
		get {
			return _isRestored;
		}
	}

	//-----非公開系-----

	private bool _isRestored;
	private bool _purchaseAfterRestoreRequest;

	private void OnRestoreComplete(bool isSuccess, List<string> ownedSkus)
	{
		_isRestored = isSuccess;

		if(isSuccess) {
			// リストア開始時にすべて未解禁扱いとし、完了後に解禁されている商品を解禁扱い
			foreach (ShopItemStatus status in GameManager._shopItemStatus.statusList) {
				// Every flag is cleared first, so afterwards only the items whose SKU is in
				// ownedSkus are unlocked.
				status._isUnlock = false;
			}

			foreach (var item in DIC_SKUS) {
				if(ownedSkus.Contains(item.Value)) {
					// ItemID value n maps to statusList[n-1], so the ItemID values must be the
					// 1-based positions of the statuses.
					GameManager._shopItemStatus.statusList[item.Key - 1]._isUnlock = true;
				}
			}
		}

		PaymentManager.Instance.OnRestored(isSuccess);

		// ペイメント開始時のリストア要求時はさらに、支払いフローに入る
		if(_purchaseAfterRestoreRequest) {
			_purchaseAfterRestoreRequest = false;

			// The success passed on is the restore's, not the one the purchase callback received.
			PaymentManager.Instance.OnPurchased(isSuccess);
		}
	}
}
