/*
 * Exercises the growth systems end to end: each test boots a fresh game with Host.Start, drives it
 * with Run commands (wait, click, hold, show), and reads the static statuses kept on GameManager.
 * Where a test needs currency or a particular enemy, it writes that status directly and then calls
 * UpdateStatus, so that the derived values and the buttons catch up before the next click. The
 * small helpers turn NumberValue amounts into doubles and measure the damage dealt to the current
 * monster. Run's returned text is searched for button states and shown labels.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Growth jobs from the start: allies, player level, skills, abilities, weapons, orbs, tabs, the entrance.</summary>
public class Jobs_growth : EngineTest
{
	/// <summary>
	/// Takes the first active, non-null object with the name; First throws when none matches, so a
	/// hidden or missing object fails the test here.
	/// </summary>
	static GameObject Find(string name) { return EngineHost.AllGameObjects.First(g => g != null && g.activeInHierarchy && g.name == name); }

	/// <summary>
	/// Dividing by a NumberValue of 1 gives the amount itself as a double, which lets assertions do
	/// plain arithmetic on it.
	/// </summary>
	static double Value(NumberValue v) { return v.CalcDiv(new NumberValue(1f)); }

	/// <summary>
	/// Replaces gold rather than adding to it, so a test knows the exact balance before it buys
	/// anything.
	/// </summary>
	static void SetGold(float gold)
	{
		GameManager._systemStatus._gold = new NumberValue(gold);
		GameManager.getInstance().UpdateStatus();
		EngineHost.Frame(); // the buttons see it on the next frame
	}

	/// <summary>
	/// Polls at most 30 times, 3 s of game time, and asserts nothing itself; the caller checks the
	/// condition afterwards.
	/// </summary>
	void Until(Func<bool> done) { for (int i = 0; i < 30 && !done(); i++) Run("wait 0.1"); }

	/// <summary>
	/// Max HP minus current HP is zero on a fresh monster and resets when the next one spawns, so a
	/// measurement is only valid while one monster stays alive.
	/// </summary>
	static double EnemyDamage() { return Value(GameManager._enemyStatus._status._maxHp) - Value(GameManager._enemyStatus._status._currentHp); }

	[Fact]
	public void AlliesHitEveryHalfSecondForHalfTheirDps()
	{
		Host.Start();
		Run("wait 0.6");
		Assert.Equal(0, EnemyDamage()); // no ally yet: nothing hits by itself
		SetGold(1000);
		Run("click AllyTabButton", "click AllyLevelUp");
		Assert.True(GameManager._allyStatus.GetAllyStatus(1)._isUnlock);
		Until(() => Value(GameManager._allyStatus._DPS) > 0); // the DPS is taken at the next hit
		double before = EnemyDamage(), half = Value(GameManager._allyStatus._DPS) / 2;
		Run("wait 1.02");
		// Damage gained divided by half the DPS counts the hits: with a DPS of 10, each hit does
		// 5, and 10 damage over the second means 2 hits.
		double hits = (EnemyDamage() - before) / half;
		Assert.InRange(hits, 1.9, 3.1); // two (or three, by frame timing) hits in one second
		// Matching the rounded value to one decimal place shows that every hit did exactly half
		// the DPS, not some fraction of it.
		Assert.Equal(Math.Round(hits), hits, 1);
	}

	[Fact]
	public void PlayerLevelUpNeedsTheGoldAndRaisesTapDamage()
	{
		Host.Start();
		Run("wait 0.3", "click SkillTabButton");
		// At the start the gold is 0, which cannot pay the level-up cost, so the click reports the
		// button as disabled.
		Assert.Contains("PlayerLevelUp is not interactable", Run("click PlayerLevelUp"));
		Assert.Equal(1, GameManager._playerStatus._playerData._level);
		double cost = Value(GameManager._playerStatus._playerData._levelUpCost), tap = Value(GameManager._playerStatus._allTapDamage);
		// Paying the cost from cost + 5 should leave exactly 5, which is checked to three decimals
		// below.
		SetGold((float)cost + 5);
		Run("click PlayerLevelUp");
		Assert.Equal(2, GameManager._playerStatus._playerData._level);
		Assert.Equal(5, Value(GameManager._systemStatus._gold), 3);
		Assert.True(Value(GameManager._playerStatus._allTapDamage) > tap);
		Assert.Contains("PlayerText: レベル 2 ", Run("show"));
	}

	[Fact]
	public void RowTapLevelsOnceAndHoldRepeatsWhileTheCurrencyLasts()
	{
		Host.Start();
		Run("wait 0.3");
		SetGold(1e6f);
		Run("click AllyTabButton", "click AllyLevelUp");
		var ally = GameManager._allyStatus.GetAllyStatus(1);
		Assert.Equal(1, ally._master._level); // a tap unlocks: level 1
		Run("click AllyLevelUp");
		Assert.Equal(2, ally._master._level);
		Run("hold AllyLevelUp 1.5");
		// After the click the level is 2; holding for 1.5 s adds one level after 0.5 s and then
		// about ten more at 0.1 s steps, so it lands near 12, with the range allowing for frame
		// timing.
		Assert.InRange(ally._master._level, 8, 14); // 0.5 s, then every 0.1 s

		// Orbs with medals for exactly the unlock and two level-ups: the hold stops there.
		var orbs = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.orbDataMasterList.Where(o => o._orbType == OrbDataMaster.ORBTYPE.A).ToList();
		double medals = Value(orbs[0]._levelUpCost) + Value(orbs[0]._levelUpCost) + Value(orbs[1]._levelUpCost);
		// The extra half of the third entry's cost cannot pay for the next step, so the hold must
		// stop at level 3 with a balance that is not negative.
		GameManager._systemStatus._orb = new NumberValue(medals + Value(orbs[2]._levelUpCost) / 2);
		GameManager.getInstance().UpdateStatus();
		Run("click OrbTabButton", "hold OrbLevelUp 1.5");
		var orb = GameManager._orbStatus._orbList[0];
		Assert.True(orb._isUnlock);
		Assert.Equal(3, orb._master._level);
		Assert.False(GameManager._systemStatus._orb.CompareIsLess(new NumberValue(0f)));
	}

	[Fact]
	public void SkillOpensAtItsPlayerLevelHitsOnUseThenCoolsDown()
	{
		Host.Start();
		Run("wait 0.3", "click SettingButton", "click _debugAddGold", "click SkillTabButton");
		Assert.Contains("no active SkillLevelUp", Run("click SkillLevelUp")); // skill A opens at player level KLA = 10
		// Nine debug level-ups take the player from level 1 to 10, the level at which skill A
		// opens.
		for (int i = 0; i < 9; i++) Run("click DebugLevelUp");
		Run("click SkillLevelUp");
		var a = GameManager._playerSkillStatus._playerSkillDataList[0];
		Assert.True(a._isUnlock);
		Assert.Equal(1, a._skillMasterData._level);
		Run("click SkillLevelUp");
		Assert.Equal(2, a._skillMasterData._level);
		Run("wait 0.5", "click Skill1", "wait 1.6"); // fade in, hold, then the hit: 20 × the tap kills the first monster
		Assert.Equal(2, GameManager._enemyStatus._zakoCount);
		// The range allows for the part of the cooldown already ticked away in the time run since
		// the hit.
		Assert.InRange(a._currentCoolDownTime, 50f, 60f);
		Assert.Contains("Skill1 is not interactable", Run("click Skill1"));
		Assert.Contains("Skill1/CoolDownTimeText: 00:5", Run("show"));
	}

	[Fact]
	public void SkillsBToEAutoTapRaiseCriticalsAllyDamageAndGold()
	{
		Host.Start();
		Run("wait 0.3", "click SettingButton", "click _debugAddGold", "click AllyTabButton", "click AllyLevelUp");
		foreach (var s in "BCDE") Run("click DebugLevelUpSkill" + s); // each unlocks at level 1
		for (int i = 0; i < 20; i++) Run("click DebugLevelUpSkillC"); // C at 21: 1 + 26 % criticals
		var enemy = GameManager._enemyStatus._status;
		// A million HP keeps one monster alive through every measurement below, so EnemyDamage
		// keeps counting on the same target.
		enemy._currentHp = new NumberValue(1e6); enemy._maxHp = new NumberValue(1e6);
		Until(() => Value(GameManager._allyStatus._DPS) > 0); // the first hit after the entrance
		double dps = Value(GameManager._allyStatus._DPS), tap = Value(GameManager._playerStatus._allTapDamage);

		Run("click Skill4", "wait 1.3", "wait 0.55"); // D at level 1: ally damage × (1 + 1)
		// D at level 1 doubles the DPS, so each ally hit now deals the old full DPS.
		Assert.Equal(2 * dps, Value(GameManager._allyStatus._DPS), 3);

		Run("click Skill2", "wait 1.3"); // B at level 1: 1 + 5 taps a second by themselves
		double damage = EnemyDamage();
		Run("wait 1");
		// Subtracting three ally hits of the doubled DPS's half (2 × dps × 1.5) and dividing by
		// the tap leaves about the six taps of B; when only two ally hits land, one extra dps is
		// taken off, which is why the lower bound is 4.
		Assert.InRange((EnemyDamage() - damage - 2 * dps * 1.5) / tap, 4, 7);

		Run("click Skill3", "wait 1.3");
		int crits = 0;
		for (int i = 0; i < 100; i++)
		{
			Run("click Monster");
			if (enemy._isCritical) crits++;
		}
		// With C active at level 21, about 27 of the 100 taps should be critical.
		Assert.InRange(crits, 10, 60); // 1 % without C

		// E at level 1 doubles a kill's gold.
		GameManager._systemStatus._gold = new NumberValue(0f);
		enemy._currentHp = new NumberValue(1f);
		Run("wait 0.6");
		// The gold of one kill without E is the baseline for the doubled amount below.
		double plain = Value(GameManager._systemStatus._gold);
		Run("click Skill5", "wait 1.3");
		Until(() => !GameManager._enemyStatus._status._isDead && GameManager.getInstance().isTapEnable); // B may have killed one meanwhile
		int slot = GameManager._enemyStatus._zakoCount;
		GameManager._systemStatus._gold = new NumberValue(0f);
		GameManager._enemyStatus._status._currentHp = new NumberValue(1f);
		Run("wait 0.6");
		// Checks that the 1 HP monster really died in the wait, so the gold compared next comes
		// from exactly one kill.
		Assert.Equal(slot + 1, GameManager._enemyStatus._zakoCount);
		Assert.Equal(2 * plain, Value(GameManager._systemStatus._gold), 3);
	}

	[Fact]
	public void AllyAbilityOpensAtItsLevelAndThePopupShowsIt()
	{
		Host.Start();
		Run("wait 0.3", "click SettingButton", "click _debugAddGold", "click AllyTabButton");
		for (int i = 0; i < 30; i++) Run("click DebugLevelUp"); // a tap big enough to show +5 %
		for (int i = 0; i < 10; i++) Run("click AllyLevelUp");
		var ally = GameManager._allyStatus.GetAllyStatus(1);
		Assert.Equal(10, ally._master._level); // AKL1: the next tap takes the ability, not a level
		Assert.Contains("能力を得る", ally._buttonText);
		double tap = Value(GameManager._playerStatus._allTapDamage);
		Run("click AllyLevelUp");
		// The tap after level 10 takes the ability instead of a level, so the level stays the
		// same.
		Assert.Equal(10, ally._master._level);
		// Only the first of the seven abilities is open.
		Assert.Equal(new[] { true, false, false, false, false, false, false }, ally._unlockAbilityList);
		Assert.True(Value(GameManager._playerStatus._allTapDamage) > tap);
		Run("click AllyLevelUp");
		Assert.Equal(11, ally._master._level);

		var shown = Run("click AllyAbility", "show");
		Assert.Contains("AbilityPopup", shown);
		Assert.Contains("AbilityRow(Clone)/Name: " + Localization.Get("AllyAbility1-1"), shown);
		Assert.DoesNotContain(Localization.Get("AllyAbility1-2"), shown);
		Assert.DoesNotContain("AbilityPopup", Run("click AbilityClose", "show"));
	}

	[Fact]
	public void WeaponLevelFollowsMaterialAndTheBossChestGivesTheStageWeapon()
	{
		Host.Start();
		Run("wait 0.6", "click WeaponTabButton");
		var levels = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.weaponDataMasterList.Where(w => w._id == 1).ToList();
		GameManager._systemStatus._material = levels[4]._levelUpCost.Clone(); // enough for level 5's cost: level 6
		GameManager.getInstance().UpdateStatus();
		Assert.Equal(6, GameManager._weaponStatus._weaponList[0]._master._level);
		// The short wait lets the tab's label refresh to the new level before it is shown.
		Assert.Contains("WeaponTab/Level: Lv 06 / 30", Run("wait 0.05", "show"));

		// Stage 10's boss, its chest set to the top reward: weapon 2 (BS2 = 10) comes with it.
		GameManager.getInstance().InitEnemyData(10, 11);
		GameManager._bossDropTreasure._boxType = 0;
		GameManager._bossDropTreasure._reword = 5;
		GameManager._enemyStatus._status._currentHp = new NumberValue(1f);
		double material = Value(GameManager._systemStatus._material);
		Run("click Monster", "wait 0.5");
		Assert.Contains("BossDrop", Run("show"));
		// Together with the earlier 0.5 s wait, this passes the one second before the chest
		// accepts taps.
		Run("wait 0.6"); // its spawn takes taps after a second
		for (int i = 0; i < 7; i++) Run("click BossDrop"); // reward 5: seven taps
		Assert.DoesNotContain("BossDrop", Run("show"));
		Assert.Equal(2, GameManager._weaponStatus._currentWeaponId);
		Assert.True(Value(GameManager._systemStatus._material) > material);
		Assert.Contains("WeaponTab/Name: " + Localization.Get("Weapon-2"), Run("show"));
	}

	[Fact]
	public void OrbsTakeMedalsNotGoldAndStrengthenAllies()
	{
		Host.Start();
		Run("wait 0.3", "click SettingButton", "click _debugAddGold", "click AllyTabButton", "hold AllyLevelUp 1", "click OrbTabButton");
		Assert.Contains("OrbLevelUp is not interactable", Run("click OrbLevelUp"));
		Assert.False(GameManager._orbStatus._orbList[0]._isUnlock);
		Run("click DebugAddOrb");
		GameManager._systemStatus._orb = new NumberValue(100f); // few enough to count
		Run("wait 0.55");
		double dps = Value(GameManager._allyStatus._DPS);
		var gold = GameManager._systemStatus._gold.Clone();
		Run("click OrbLevelUp", "wait 0.55");
		var orb = GameManager._orbStatus._orbList[0];
		Assert.True(orb._isUnlock);
		// The lower bound allows the boosted DPS to be rounded down: a DPS of 10 with an orb value
		// of 5 gives 10.5, floored to 10.
		Assert.InRange(Value(GameManager._allyStatus._DPS), Math.Floor(dps * (1 + orb._master._orbValue * 0.01)), dps * (1 + orb._master._orbValue * 0.01));
		Assert.Equal(gold.GetValue(), GameManager._systemStatus._gold.GetValue());
		// Only orbs are spent: the gold was checked unchanged above, and the orb balance drops by
		// exactly the level-up cost.
		Assert.Equal(100 - Value(orb._master._levelUpCost), Value(GameManager._systemStatus._orb), 3);
		// The third row is the fourth orb (D, the cooldown one).
		Assert.Contains("OrbRow(Clone)/Name: " + Localization.Get("Orb-4"), Run("show"));
	}

	[Fact]
	public void TabsSlideOpenAndClosedAndTheNewAllyIconComesWithANewAlly()
	{
		Host.Start();
		Run("wait 0.3");
		var tabs = Find("Tabs").transform;
		// -547 is the closed position of the tabs and 0 the open one; a value in between means the
		// slide is still running.
		Assert.Equal(-547f, tabs.localPosition.y);
		Assert.Contains("NewIcon", Run("show")); // ally 1 appears at stage 1
		Run("click AllyTabButton", "wait 0.3");
		Assert.InRange(tabs.localPosition.y, -500f, -1f); // on its way up
		Run("wait 0.9");
		Assert.Equal(0f, tabs.localPosition.y);
		var shown = Run("show");
		Assert.Contains("shown: AllyTab", shown);
		Assert.DoesNotContain("NewIcon", shown);
		Run("click SkillTabButton", "wait 1.1"); // another tab: stays open
		Assert.Equal(0f, tabs.localPosition.y);
		Assert.Contains("shown: SkillTab", Run("show"));
		Run("click SkillTabButton", "wait 1.1"); // the same tab: closes
		Assert.Equal(-547f, tabs.localPosition.y);

		GameManager.getInstance().InitEnemyData(2, 1); // stage 2: ally 2 (AS2 = 2)
		GameManager.getInstance().UpdateStatus();
		Assert.Contains("NewIcon", Run("wait 0.05", "show"));
		Run("click AllyTabButton");
		Assert.DoesNotContain("NewIcon", Run("show"));
	}

	[Fact]
	public void NewMonsterPlaysItsEntrance()
	{
		Host.Start();
		Run("wait 0.6");
		var first = UnityEngine.Object.FindObjectOfType<CharacterTmp>();
		GameManager._enemyStatus._status._currentHp = new NumberValue(1f);
		Run("click Monster", "wait 0.5");
		var next = UnityEngine.Object.FindObjectsOfType<CharacterTmp>().Single(c => c != first);
		// Entrance pattern 3 moves the model with TweenPosition3D; the other patterns scale it
		// with TweenScale3D.
		Assert.NotNull(next._modelRoot.GetComponent(next._adventId == 3 ? typeof(TweenPosition3D) : typeof(TweenScale3D)));

		// Each pattern: from its start pose back to rest; 02 drops, squashes flat, then springs back.
		for (int id = 1; id <= 4; id++)
		{
			var go = new GameObject("Advent" + id);
			// A bare CharacterTmp whose model root is its own object lets each entrance pattern be
			// driven without a spawned monster.
			var c = go.AddComponent<CharacterTmp>();
			c._modelRoot = go;
			c._adventId = id;
			c.Move();
			EngineHost.Frame();
			// One frame after Move, each pattern has taken the model away from rest by its scale
			// or its position.
			Assert.True(go.transform.localScale != Vector3.one || go.transform.localPosition != Vector3.zero);
			bool flat = false;
			// 25 steps of 0.02 s cover 0.5 s; flat records whether the model was ever squashed
			// below 0.2 in height while sitting at its rest position.
			for (float t = 0; t < 0.5f; t += 0.02f)
			{
				EngineHost.Run(0.02f);
				flat |= go.transform.localScale.y < 0.2f && go.transform.localPosition == Vector3.zero;
			}
			// By the end of the 0.5 s, every pattern must be back at unit scale and at the origin.
			Assert.Equal(Vector3.one, go.transform.localScale);
			Assert.Equal(Vector3.zero, go.transform.localPosition);
			if (id == 2) Assert.True(flat);
		}
	}
}
