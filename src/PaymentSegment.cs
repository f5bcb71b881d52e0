/*
 * One shop row. It loads its icon from ItemID, binds in Start to the status entry at index ItemID
 * - 1, refreshes its texts and button every frame, and starts a purchase when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaymentSegment : MonoBehaviour {

	public UnityEngine.UI.Text Name;
	public UnityEngine.UI.Text Discription;
	public UnityEngine.UI.Text ButtonText;
	public UnityEngine.UI.Button button;
	public UnityEngine.UI.Image icon;
	public int ItemID;

	// ショップ内アイテムリスト
	private ShopItemStatus status;


	private void Awake () {
		// The "00" format pads to two digits, so ItemID 3 loads "icon_Orb_3_03".
		icon.sprite = Resources.Load<Sprite>("TAP_UI/icon_Orb/icon_Orb_3_" + ItemID.ToString("00"));
	}

	void Start () {
		// ItemID is 1-based: ItemID 1 reads index 0, so it must lie between 1 and the list count.
		status = GameManager._shopItemStatus.statusList [ItemID - 1];

		UpdateView();
	}
	
	void Update () {
		UpdateView();
	}

	public void UpdateView()
	{
		// The button is disabled once the item is unlocked, and also while any purchase is in
		// progress.
		button.interactable = !status._isUnlock &&  !(PaymentManager.Instance.isPurchaseing);

		ButtonText.text 	= (!status._isUnlock) ? Localization.Get ("OrbStore-1") : Localization.Get ("OrbStore-2"); 
		Name.text 			= status._name;
		Discription.text 	= status._info;
	}

	public void OnClick()
	{
		if(status._isUnlock) {
			// 解禁済みなら購入フェーズに移行しない
			return;
		}

		// 商品が解禁されていなければ購入フェーズに移行
		PaymentManager.Instance.purchase(ItemID);
	}
}
