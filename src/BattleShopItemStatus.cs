/*
 * Serializable list of shop items, each holding an id, a name, info text and an unlock flag.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BattleShopItemStatus
{
	public List<ShopItemStatus> statusList = new List<ShopItemStatus>();
}
[System.Serializable]
public class ShopItemStatus
{
	public int _itemId;
	public string _name;
	public string _info;
	public bool _isUnlock;
}
