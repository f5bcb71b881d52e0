using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1-4, 17 and 18 played through the start: boot, save and resume, taps, the boss, offline gold, the Ending.</summary>
public class Jobs_battle : EngineTest
{
	static BattleEnemyStatus Enemy { get { return GameManager._enemyStatus; } }

	/// <summary>Leaves the enemy 1 HP and taps it: the kill goes through the tap path.</summary>
	void TapKill()
	{
		Enemy._status._currentHp = new NumberValue(1f);
		Run("click Monster");
		Assert.True(Enemy._status._isDead);
	}

	/// <summary>Waits (0.1 s steps) until the condition holds, at most `seconds`.</summary>
	void WaitFor(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.1f) Run("wait 0.1");
		Assert.True(done());
	}

	[Fact]
	public void Job1_BootReadsTheConstantsShowsItsMessagesAndMovesToBattle()
	{
		Host.Start();
		Assert.Equal("Battle", Application.loadedLevelName);
		var data = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata;
		Assert.NotEmpty(data.weaponDataMasterList);
		Assert.NotEmpty(data.allyDataMasterList);
		Assert.NotEmpty(data.encountMasterList);
		Run("load Boot", "show");
		var shown = output.ToString();
		Assert.Contains("scene Boot", shown);
		Assert.Contains("[ReadFile]- Start -", shown);
		Assert.Contains("[計算]完了 | <ゲーム画面へ遷移します>", shown);
		Run("wait 0.5");
		Assert.Equal("Battle", Application.loadedLevelName);
	}

	[Fact]
	public void Job2_NewGameSavesOnPauseAndSceneChangeAndASecondStartResumes()
	{
		Host.Start();
		Run("wait 1");
		Assert.Equal(1, Enemy._stageCount);
		Assert.Equal(1, Enemy._zakoCount);
		Assert.Equal("0", GameManager._systemStatus._gold.GetValue());
		TapKill();
		Run("wait 1");
		// A scene change saves (a dead enemy is replaced first).
		GameManager.getInstance().GotoScene("Staff");
		Run("wait 0.1");
		Assert.Equal("Staff", Application.loadedLevelName);
		Assert.Equal(GameManager._systemStatus._gold.GetValue(), SaveDataManager.Load(new BattleSystemStatus())._gold.GetValue());
		Run("click GotoBattle", "wait 1");
		Assert.Equal("Battle", Application.loadedLevelName);
		GameManager.getInstance().InitEnemyData(7, 4);
		Run("pause");
		string gold = GameManager._systemStatus._gold.GetValue();

		// Second start: a new engine and empty statuses read the save back from the file.
		EngineHost.Reset();
		FreshStatics();
		Host.Start();
		Assert.Equal("Battle", Application.loadedLevelName);
		Assert.Equal(7, Enemy._stageCount);
		Assert.Equal(4, Enemy._zakoCount);
		Assert.Equal(gold, GameManager._systemStatus._gold.GetValue());
		Assert.NotEqual("0", gold);
	}

	[Fact]
	public void Job3_TapsDamageCriticalFlyTextKillGoldAndTheNextMonster()
	{
		Host.Start();
		Run("wait 1");
		// Preloading again when every model of the stage is cut already lets the battle go on.
		Singleton<CharacterManager>.Instance.ModelPreloadSplit();
		Assert.False(GameManager.getInstance().isInitEnd);
		var tap = GameManager._playerStatus._allTapDamage;
		Run("click Monster");
		var status = Enemy._status;
		Assert.Equal(status._isCritical ? 3 : 1, status._damage.CalcDiv(tap), 3);
		Assert.Equal(status._currentHp.GetValue(), MaxMinus(status._damage));
		var fly = EngineHost.AllGameObjects.First(g => g.name == "FlyText(Clone)");
		Assert.Equal(status._damage.GetValue().Length, fly.GetComponentsInChildren<Image>().Count(i => i.gameObject.activeSelf));

		// Skill C active with a value of 100 makes every tap critical: damage x CD (3).
		var skillC = GameManager._playerSkillStatus._playerSkillDataList.First(s => s._skillMasterData._skillType == PlayerSkillDataMaster.SKILLTYPE.C);
		var master = skillC._skillMasterData;
		skillC._skillMasterData = new PlayerSkillDataMaster { _skillType = master._skillType, _level = master._level, _skillValue = 100,
			_unlockCost = master._unlockCost, _levelUpCost = master._levelUpCost };
		skillC._currentActiveTime = 30;
		Run("click Monster");
		Assert.True(Enemy._status._isCritical);
		Assert.Equal(3, Enemy._status._damage.CalcDiv(tap), 3);
		Assert.Contains(EngineHost.AllGameObjects, g => g.name == "TapEffectSP1(Clone)");
		skillC._currentActiveTime = 0;
		skillC._skillMasterData = master;

		TapKill();
		Assert.Equal("1", GameManager._systemStatus._gold.GetValue());
		// The killed monster's pieces fall.
		var pieces = EngineHost.AllGameObjects.Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null && !r.isKinematic).ToList();
		Assert.NotEmpty(pieces);
		Assert.All(pieces, r => Assert.True(r.useGravity));
		Run("wait 1");
		Assert.Equal(2, Enemy._zakoCount);
		Assert.False(Enemy._status._isDead);
		Assert.Equal(Enemy._status._maxHp.GetValue(), Enemy._status._currentHp.GetValue());
	}

	static string MaxMinus(NumberValue damage)
	{
		var hp = Enemy._status._maxHp.Clone();
		hp.Minus(damage);
		return hp.GetValue();
	}

	[Fact]
	public void Job4_BossRetreatsAfter30sIsRechallengedAndItsChestOpensByItself()
	{
		Host.Start();
		Run("wait 1");
		GameManager.getInstance().InitEnemyData(1, 10);
		TapKill();
		WaitFor(() => Enemy._zakoCount == 11 && GameManager.getInstance().isTapEnable, 2);
		var battle = UnityEngine.Object.FindObjectOfType<BattleManager>();
		Assert.InRange(battle.BossTime, 28f, 30f);
		string gold = GameManager._systemStatus._gold.GetValue();

		Run("wait 30");
		Assert.Equal(10, Enemy._zakoCount);
		Assert.True(Enemy._isRetireBoss);
		Assert.Equal(Enemy._stageMaster._hp.GetValue(), Enemy._status._maxHp.GetValue());
		// The auto-save (30 s after the start) has written the gold of the kill.
		Assert.Equal(gold, SaveDataManager.Load(new BattleSystemStatus())._gold.GetValue());

		Run("click BossBattle", "wait 1");
		Assert.Equal(11, Enemy._zakoCount);
		Assert.False(Enemy._isRetireBoss);
		Assert.InRange(battle.BossTime, 28f, 30f);
		Assert.Equal(Enemy._stageMaster._bossHp.GetValue(), Enemy._status._maxHp.GetValue());

		TapKill();
		Run("wait 0.5", "show");
		Assert.Contains("BossDrop", output.ToString().Split('\n').Last(l => l.StartsWith("shown:")));
		Assert.Equal("0", GameManager._systemStatus._material.GetValue());
		// Untapped, the chest opens after 10 s of game time (sped up here).
		Time.timeScale = 5f;
		WaitFor(() => Enemy._stageCount == 2, 3);
		Assert.NotEqual("0", GameManager._systemStatus._material.GetValue());
		Assert.Equal(1, Enemy._zakoCount);

		// When none of the six treasure draws wins, the chest still comes, as the last type.
		var data = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata;
		for (int i = 1; i <= 6; i++) data.setData("TB" + i, "0");
		string material = GameManager._systemStatus._material.GetValue();
		WaitFor(() => GameManager.getInstance().isTapEnable, 2);
		GameManager.getInstance().InitEnemyData(2, 10);
		TapKill();
		WaitFor(() => Enemy._zakoCount == 11 && GameManager.getInstance().isTapEnable, 2);
		TapKill();
		WaitFor(() => Enemy._stageCount == 3, 3);
		Assert.NotEqual(material, GameManager._systemStatus._material.GetValue());
	}

	[Fact]
	public void Job17_OfflineGoldAfterAMinuteAwayAndTheBossRetreatsOnResume()
	{
		Host.Start();
		Run("wait 1", "click SettingButton", "click _debugAddGold", "click AllyTabButton", "click AllyLevelUp", "wait 0.5");
		Assert.True(GameManager._allyStatus._allyList.First(a => a._master._id == 1)._isUnlock);

		// Under a minute away: nothing offered.
		Run("pause", "resume");
		Assert.False(GameManager._suspendStatus._isSuspendGoldGet);

		// Ten minutes away (the saved pause time set back), on stage 2's boss slot, where the raw
		// quotient of seconds × DPS ÷ HP is below 1.
		GameManager.getInstance().InitEnemyData(2, 11);
		Run("pause");
		GameManager._suspendStatus._suspendPauseTime = DateTime.Now.AddMinutes(-10);
		SaveDataManager.Save(GameManager._suspendStatus);
		GameManager._systemStatus._gold = new NumberValue();
		Run("resume", "show");
		Assert.True(GameManager._suspendStatus._isSuspendGoldGet);
		Assert.Equal(10, Enemy._zakoCount);
		Assert.True(Enemy._isRetireBoss);
		var offline = GameManager._suspendStatus._suspendGold.GetValue();
		Assert.NotEqual("0", offline);
		Assert.Contains("offline gold " + offline, output.ToString());

		// One press claims the offer; a second pays nothing.
		Run("click SuspendGold", "click SuspendGold");
		Assert.False(GameManager._suspendStatus._isSuspendGoldGet);
		Assert.Equal(offline, GameManager._systemStatus._gold.GetValue());
	}

	[Fact]
	public void Job18_TheFirstStage300BossLeadsToTheEnding()
	{
		Host.Start();
		GameManager.getInstance().InitEnemyData(300, 10);
		GameManager.getInstance().Save();
		Run("load Battle", "wait 1");
		Assert.Equal(300, Enemy._stageCount);
		TapKill();
		WaitFor(() => Enemy._zakoCount == 11 && GameManager.getInstance().isTapEnable, 2);

		// A grade-5 chest: seven taps, material and the stage's weapon (28 at stage 300).
		GameManager._bossDropTreasure._boxType = 0;
		GameManager._bossDropTreasure._reword = 5;
		TapKill();
		for (int i = 0; i < 20 && GameManager._weaponStatus._currentWeaponId == 1; i++) Run("click BossDrop", "wait 0.2");
		Assert.Equal(28, GameManager._weaponStatus._currentWeaponId);
		Assert.NotEqual("0", GameManager._systemStatus._material.GetValue());
		Assert.Contains(EngineHost.AllGameObjects, g => g.name == "FlyWeapon(Clone)");

		WaitFor(() => Application.loadedLevelName == "Ending", 4);
		Assert.True(GameManager._systemStatus._isEnding);
		Assert.True(SaveDataManager.Load(new BattleSystemStatus())._isEnding);
		Assert.Equal(301, SaveDataManager.Load(new BattleEnemyStatus())._stageCount);
		Run("click GotoBattle", "wait 1");
		Assert.Equal("Battle", Application.loadedLevelName);
		Assert.Equal(301, Enemy._stageCount);
	}
}
