/*
 * Boots the game data through the shared EngineTest setup and checks what it builds: master table
 * sizes, the first ally levels, how a constant is scaled by its magnification, the CSV import of
 * ally skills, weighted lottery draws and localization language switching.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : EngineTest
{
	[Fact]
	public void BootBuildsEveryMasterTableFromTheShippedConstants()
	{
		var data = BootConstants();

		Assert.Equal(5000, data.playerDataMasterList.Count);
		Assert.Equal(999, data.characterStageMasterList.Count);
		Assert.Equal(900, data.weaponDataMasterList.Count);
		Assert.Equal(20 * 1001, data.allyDataMasterList.Count);
		Assert.Equal(150, data.playerSkillDataMasterList.Count);
		Assert.Equal(200, data.orbDataMasterList.Count);
		Assert.Equal(20, data.allySkillMasterList.Count);
		Assert.Equal(300, data.encountMasterList.Count);
		Assert.Equal(44, data.monsterMasterList.Count);

		// Allies start at level 0: no power yet, the unlock price as the level-up cost.
		var ally = data.allyDataMasterList.First(c => c._id == 3 && c._level == 0);
		Assert.Equal("0", ally._power.GetValue());
		Assert.Equal(7, ally._unlockAbilityCost.Count);
		var next = data.allyDataMasterList.First(c => c._id == 3 && c._level == 1);
		Assert.True(ally._power.CompareIsLess(next._power));

		var stage3 = SingletonMonoBehaviour<DataManager>.getInstance().GetCharacterData(3);
		Assert.Equal(3, stage3._stage);
		// Same, not Equal: the lookup must hand back the very row held in the master list, not a
		// copy.
		Assert.Same(data.characterStageMasterList.First(c => c._stage == 3), stage3);
	}

	[Fact]
	public void ConstantIsScaledByMagnificationAndReadBack()
	{
		var data = BootConstants();
		// The expected values imply a factor of 10000: 1.5 becomes 15000, 2 becomes 20000, and
		// 0.123456 becomes 1234.56, kept as 1234.
		data.setData("PK", "1.5");
		Assert.Equal(15000, data.getData("PK"));
		data.setData("PK", "2");
		Assert.Equal(20000, data.getData("PK"));
		// Digits past the magnification are dropped.
		data.setData("PK", "0.123456");
		Assert.Equal(1234, data.getData("PK"));
	}

	[Fact]
	public void DebugAllySkillImportReadsCsvRows()
	{
		BootConstants();
		var list = SingletonMonoBehaviour<AllySkillData>.getInstance().DebugInitAllySkillData(
			"1,TapDamage,5,DPS,10,DropGold,20,AllDamage,10,BossDamage,5,CriticalChance,1,CriticalDamage,1000\r\n" +
			"2,DPS,200,TapDamage,10,DropGold,10,TapDamage,30,AllDamage,10,BossDamage,5,TapDamage,1000");
		Assert.Equal(2, list.Count);
		Assert.Equal(2, list[1]._allyId);
		// Each CSV row is an ally id followed by seven type/value pairs, so index 6 is the seventh
		// pair of row 1, CriticalDamage with 1000.
		Assert.Equal(AllySkill.SkillType.CriticalDamage, list[0]._skillList[6]._skillType);
		Assert.Equal(1000, list[0]._skillList[6]._skillPar);
	}

	[Fact]
	public void LotteryNeverDrawsAZeroWeight()
	{
		var weights = new List<int> { 0, 3, 0, 1 };
		// With weights 3 and 1 out of 4, 2000 draws make it all but certain that both nonzero
		// indices appear: the chance index 3 never shows is 0.75^2000.
		var drawn = Enumerable.Range(0, 2000).Select(_ => Lottery.Lot(weights)).ToList();
		Assert.DoesNotContain(0, drawn);
		Assert.DoesNotContain(2, drawn);
		Assert.Contains(1, drawn);
		Assert.Contains(3, drawn);
		var keyed = new Dictionary<string, int> { { "gold", 0 }, { "skill", 5 } };
		// Gold has weight 0, so every one of the 200 draws must give skill.
		Assert.All(Enumerable.Range(0, 200), _ => Assert.Equal("skill", Lottery.Lot(keyed)));
	}

	[Fact]
	public void LocalizationSwitchesLanguageAndGivesBackAbsentKeys()
	{
		Localization.Load();
		Localization.ChangeLangage(Localization.Langage.Japanese);
		string japanese = Localization.Get("Attack_Text");
		Localization.ChangeLangage(Localization.Langage.English);
		Assert.Equal("English", Localization.language);
		Assert.NotEqual(japanese, Localization.Get("Attack_Text"));
		Assert.Equal("No-Such-Key", Localization.Get("No-Such-Key"));
		// Localization state is static and outlives this test; it ends by setting Japanese again
		// for whatever runs next.
		Localization.ChangeLangage(Localization.Langage.Japanese);
	}
}
