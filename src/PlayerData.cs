/*
 * Builds 5000 player level entries, each with a power and a level-up cost. The cost has three
 * tiers, each with its own running product. Levels 1–10 cost PC1^n × n. Levels 11–100 cost
 * PC2^(n−10) × PC1^10 × n. From level 101 the cost is PC3^(n−100) × PC2^90 × PC1^10 × n, because
 * each tier multiplies in the final products of the tiers before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerData :  SingletonMonoBehaviour<PlayerData>, IData<PlayerDataMaster>
{
    /// <summary>
    /// テーブルデータのリストを初期化
    /// </summary>
    public List<PlayerDataMaster> InitTableDataList()
    {

		//基礎ダメージ
		NumberValue _power = new NumberValue (ConstGameData.CONSTDATA.PK);
		//通常
		NumberValue _levelUpCost_0 = new NumberValue(1f);
		//引継ぎ
		NumberValue _levelUpCost_1 = new NumberValue(1f);
		//再召喚
		NumberValue _levelUpCost_2 = new NumberValue(1f);
		//基礎費用
		NumberValue _levelUpCostValue1 = new NumberValue (ConstGameData.CONSTDATA.PC1);
		NumberValue _levelUpCostValue2 = new NumberValue (ConstGameData.CONSTDATA.PC2);
		NumberValue _levelUpCostValue3 = new NumberValue (ConstGameData.CONSTDATA.PC3);
		List<PlayerDataMaster> _playerDataList = new List<PlayerDataMaster>();
		int index = 1;
		// _runningPower carries PK^(level−1) forward, so power at each level is PK^level × level.
		NumberValue _runningPower = new NumberValue(1f);
		//レベルに応じたデータを作成する
		for (int i = 1; i <= 5000; i++)
		{
			PlayerDataMaster _playerData = new PlayerDataMaster ();
			_playerData._index = index++;
			_playerData._level = i;
			// Cloning keeps _runningPower free of the × level factor applied below.
			_playerData._power = _runningPower.Clone();
			_playerData._power.Multiplied(_power);
			_runningPower = _playerData._power.Clone ();

			_playerData._power.Multiplied (new NumberValue((float)_playerData._level));

			//10lvまで
			if (_playerData._level <= 10) {
				NumberValue _levelUpCost_temp = _levelUpCost_0.Clone ();
				_levelUpCost_temp.Multiplied (_levelUpCostValue1);

				_levelUpCost_0 = _levelUpCost_temp.Clone ();
				_levelUpCost_temp.Multiplied (_playerData._level);
				_playerData._levelUpCost = _levelUpCost_temp;
			}else if (_playerData._level <= 100) {
				NumberValue _levelUpCost_temp = _levelUpCost_1.Clone ();
				_levelUpCost_temp.Multiplied (_levelUpCostValue2);

				_levelUpCost_1 = _levelUpCost_temp.Clone ();
				_levelUpCost_temp.Multiplied (_levelUpCost_0);
				_levelUpCost_temp.Multiplied (_playerData._level);
				_playerData._levelUpCost = _levelUpCost_temp;
			}
			else
			{

				//アップコスト
				NumberValue _levelUpCost_temp = _levelUpCost_2.Clone ();
				// By level 101, _levelUpCost_1 holds PC2^90 and is no longer updated.
				_levelUpCost_temp.Multiplied (_levelUpCostValue3);

				_levelUpCost_2 = _levelUpCost_temp.Clone ();
				_levelUpCost_temp.Multiplied (_levelUpCost_1);
				_levelUpCost_temp.Multiplied (_levelUpCost_0);
				_levelUpCost_temp.Multiplied (_playerData._level);
				_playerData._levelUpCost = _levelUpCost_temp;
			}
					

			_playerDataList.Add(_playerData);
		}
		return _playerDataList;
    }

	[SerializeField]
	public ConstGameDataObject data;

}
