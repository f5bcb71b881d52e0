using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class OrbData :  SingletonMonoBehaviour<OrbData>, IData<OrbDataMaster>
{
    /// <summary>
    /// テーブルデータのリストを初期化
    /// </summary>
    public List<OrbDataMaster> InitTableDataList()
    {
		// Four orb types of 50 levels each share one index sequence: A takes 1–50, B 51–100, C
		// 101–150 and D 151–200.
		List<OrbDataMaster> _playerSkillDataList = new List<OrbDataMaster>();
		_playerSkillDataList = CommonOrbSetting (_playerSkillDataList, 
			ConstGameData.CONSTDATA.OA1,
			ConstGameData.CONSTDATA.OA2,
			ConstGameData.CONSTDATA.OA3,
			OrbDataMaster.ORBTYPE.A
		);

		_playerSkillDataList = CommonOrbSetting (_playerSkillDataList, 
			ConstGameData.CONSTDATA.OB1,
			ConstGameData.CONSTDATA.OB2,
			ConstGameData.CONSTDATA.OB3,
			OrbDataMaster.ORBTYPE.B
		);
		_playerSkillDataList = CommonOrbSetting (_playerSkillDataList,
			ConstGameData.CONSTDATA.OC1,
			ConstGameData.CONSTDATA.OC2,
			ConstGameData.CONSTDATA.OC3,
			OrbDataMaster.ORBTYPE.C
		);

		_playerSkillDataList = CommonOrbSetting (_playerSkillDataList, 
			ConstGameData.CONSTDATA.OD1,
			ConstGameData.CONSTDATA.OD2,
			ConstGameData.CONSTDATA.OD3,
			OrbDataMaster.ORBTYPE.D
		);
		return _playerSkillDataList;
    }

	private List<OrbDataMaster> CommonOrbSetting(List<OrbDataMaster> _playerSkillDataList,
		ConstGameData.CONSTDATA On1,
		ConstGameData.CONSTDATA On2,
		ConstGameData.CONSTDATA On3,
		OrbDataMaster.ORBTYPE OrbType)
	{
		int _index = 1;
		if (_playerSkillDataList.Count > 0) {
			// Continues numbering after the highest index already in the list.
			_index = _playerSkillDataList.Max (c => c._index) + 1;
		}

		long val_1 = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(On1);
		long val_2 = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(On2);
		NumberValue val_3 = new NumberValue (1f);

		//レベルに応じたデータを作成する
		for (int i = 1; i <= 50; i++)
		{
			OrbDataMaster _playerSkillData = new OrbDataMaster ();
			_playerSkillData._index = _index++;
			_playerSkillData._orbType = OrbType;
			_playerSkillData._level = i;
			_playerSkillData._orbValue = _playerSkillData._level * val_1;
			// Constants are scaled integers: with magnification 2 and a val_1 of 150, level 3
			// gives 450 / 100 = 4.5.
			_playerSkillData._orbValue /= NumberValue.NUM_LIST [SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];
			_playerSkillData._damageValue = _playerSkillData._level * val_2;
			_playerSkillData._damageValue /= NumberValue.NUM_LIST [SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];

			// val_3 keeps multiplying across levels, so level n costs On3^n × n.
			val_3.Multiplied( new NumberValue(On3));
			_playerSkillData._levelUpCost = val_3.Clone ();
			_playerSkillData._levelUpCost.Multiplied ((double)_playerSkillData._level);
			_playerSkillDataList.Add(_playerSkillData);
		}

		return _playerSkillDataList;
	}
}
