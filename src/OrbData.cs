/*
 * Builds the orb level table. For each of the four orb types in turn, CommonOrbSetting appends 50
 * entries, levels 1 to 50, to one shared list. The result holds 200 entries, with _index running 1
 * to 200 through types A, B, C and D. Effect and damage grow linearly with level from
 * ConstGameData constants, and the level-up cost compounds a per-type rate.
 */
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
		List<OrbDataMaster> _orbDataList = new List<OrbDataMaster>();
		_orbDataList = CommonOrbSetting (_orbDataList, 
			ConstGameData.CONSTDATA.OA1,
			ConstGameData.CONSTDATA.OA2,
			ConstGameData.CONSTDATA.OA3,
			OrbDataMaster.ORBTYPE.A
		);

		_orbDataList = CommonOrbSetting (_orbDataList, 
			ConstGameData.CONSTDATA.OB1,
			ConstGameData.CONSTDATA.OB2,
			ConstGameData.CONSTDATA.OB3,
			OrbDataMaster.ORBTYPE.B
		);
		_orbDataList = CommonOrbSetting (_orbDataList,
			ConstGameData.CONSTDATA.OC1,
			ConstGameData.CONSTDATA.OC2,
			ConstGameData.CONSTDATA.OC3,
			OrbDataMaster.ORBTYPE.C
		);

		_orbDataList = CommonOrbSetting (_orbDataList, 
			ConstGameData.CONSTDATA.OD1,
			ConstGameData.CONSTDATA.OD2,
			ConstGameData.CONSTDATA.OD3,
			OrbDataMaster.ORBTYPE.D
		);
		return _orbDataList;
    }

	private List<OrbDataMaster> CommonOrbSetting(List<OrbDataMaster> _orbDataList,
		ConstGameData.CONSTDATA orbValueKey,
		ConstGameData.CONSTDATA damageKey,
		ConstGameData.CONSTDATA costRateKey,
		OrbDataMaster.ORBTYPE OrbType)
	{
		int _index = 1;
		if (_orbDataList.Count > 0) {
			// Numbering continues from the largest existing index, so each type's entries follow
			// the previous type's without gaps.
			_index = _orbDataList.Max (c => c._index) + 1;
		}

		long orbValuePerLevel = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(orbValueKey);
		long damagePerLevel = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(damageKey);
		// Starting at 1 means the first Multiplied leaves just the rate.
		NumberValue compoundCost = new NumberValue (1f);

		//レベルに応じたデータを作成する
		for (int i = 1; i <= 50; i++)
		{
			OrbDataMaster _orbData = new OrbDataMaster ();
			_orbData._index = _index++;
			_orbData._orbType = OrbType;
			_orbData._level = i;
			_orbData._orbValue = _orbData._level * orbValuePerLevel;
			// Constants are scaled integers: with magnification 2 and an orbValuePerLevel of 150, level 3
			// gives 450 / 100 = 4.5.
			_orbData._orbValue /= NumberValue.NUM_LIST [SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];
			_orbData._damageValue = _orbData._level * damagePerLevel;
			// Damage is scaled down by 10^magnification, the same way as the orb value.
			_orbData._damageValue /= NumberValue.NUM_LIST [SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];

			// compoundCost keeps multiplying across levels, so level n costs the cost rate^n × n.
			compoundCost.Multiplied( new NumberValue(costRateKey));
			// The clone is needed because Multiplied changes its instance in place, and
			// compoundCost must carry only the rate product into the next level.
			_orbData._levelUpCost = compoundCost.Clone ();
			_orbData._levelUpCost.Multiplied (_orbData._level);
			_orbDataList.Add(_orbData);
		}

		return _orbDataList;
	}
}
