/*
 * Drives the treasure box, story panel, settings, shop and town through the engine host with text
 * commands such as wait, click, pause and show. Each test then checks the GameManager statics, the
 * saved data and the lines that show prints. Active, Data and Gold are getters over shared static
 * state, so every read sees the current instance. Several tests change constants with setData
 * before the code that reads them runs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 12 to 16 played through the start: treasure box, story panel, settings, shop, town.</summary>
public class Jobs_panels : EngineTest
{
	/// <summary>
	/// Matches by name alone and skips null entries, so any one of several live clones with that
	/// name makes it true.
	/// </summary>
	static bool Active(string name) { return EngineHost.AllGameObjects.Any(g => g != null && g.activeInHierarchy && g.name == name); }

	static ConstGameDataObject Data { get { return SingletonMonoBehaviour<ConstGameData>.getInstance().constdata; } }

	/// <summary>
	/// Compares display strings such as "1.23M", so a change too small to alter the shown digits
	/// would not count as a change.
	/// </summary>
	static string Gold { get { return GameManager._systemStatus._gold.GetValue(); } }

	[Fact]
	public void Job12_TreasureBoxRankUpWithAnAdGivesMaterialAndGold()
	{
		Host.Start();
		Run("wait 0.5");
		// Only the rank-up is drawn (an ad is cached at start); each box offers the ad unless its lot gives no rank.
		Data.setData("FTCO1", "0");
		Data.setData("FTCO2", "0");
		bool offered = false;
		// Pops, waits, taps once and waits, up to six boxes, and stops after the first box that
		// shows the rank-up popup.
		for (int i = 0; i < 6 && !offered; i++)
		{
			Run("click ForcePop", "wait 0.6", "click TreasureBox(Clone)", "wait 0.6");
			offered = Active("RankupPopup");
			if (offered)
			{
				Assert.Contains("RankupPopup/PopText: " + Localization.Get("F-1"), Show());
				// Accepting the ad must end with the box rotation back at identity and the close
				// message in a fresh dump.
				Run("click RankupYes", "wait 2.5");
				var box = EngineHost.AllGameObjects.First(g => g.name == "TreasureBox(Clone)").GetComponent<FlyingTreasureBox>();
				Assert.Equal(Quaternion.identity, box.rectTrans.localRotation);
				Assert.Contains("*** call close Disp ***", Show());
				// If a popup is still open after the rank-up, declining it lets the tap loop below
				// open the box.
				if (Active("RankupPopup")) Run("click RankupNo");
			}
			var material = GameManager._systemStatus._material.GetValue();
			// Seven taps and 1.3 s must both raise the material and remove the box, for boxes with
			// and without an offer.
			for (int t = 0; t < 7; t++) Run("click TreasureBox(Clone)");
			Run("wait 1.3");
			Assert.NotEqual(material, GameManager._systemStatus._material.GetValue());
			Assert.False(Active("TreasureBox(Clone)"));
		}
		Assert.True(offered);
		// Checked after the ad path has run, so any change to the BGM volume must be undone by
		// then.
		Assert.Equal(1f, SingletonMonoBehaviour<AudioManager>.getInstance().bgmVolume);
	}

	[Fact]
	public void Job12_BoxesPopOnlyFromStage6AndGoldBoxPays()
	{
		Host.Start();
		// Set before "load Battle" so that the reloaded scene runs with these values.
		for (int i = 1; i <= 7; i++) Data.setData("FTCT" + i, "0.3");
		Data.setData("FTCO2", "0");
		Data.setData("FTCO3", "0");
		Run("load Battle", "wait 1");
		// At stage 1 no box shows within a second; setting the stage to 6 makes one show within
		// 0.7 s.
		Assert.False(Active("TreasureBox(Clone)"));
		GameManager._enemyStatus._stageCount = 6;
		Run("wait 0.7");
		Assert.True(Active("TreasureBox(Clone)"));
		var gold = Gold;
		Run("click ForcePop"); // one box at a time
		Assert.Single(EngineHost.AllGameObjects, g => g != null && g.name == "TreasureBox(Clone)");
		// A single tap is enough here, unlike the seven taps of the material boxes in the test
		// above.
		Run("wait 0.3", "click TreasureBox(Clone)", "wait 1.5");
		Assert.NotEqual(gold, Gold);
	}

	/// <summary>
	/// Writes to its own StringWriter, so the result holds only this dump, while Run appends to
	/// output; earlier dumps cannot satisfy a later Contains.
	/// </summary>
	string Show()
	{
		var o = new StringWriter();
		Host.Execute("show", o);
		return o.ToString();
	}

	[Fact]
	public void Job13_StoryPanelFollowsStatusAndStageCounter()
	{
		Host.Start();
		Run("wait 0.5");
		GameManager._systemStatus._gold.Plus(new NumberValue(1234f)); // the panel holds the same value
		// Setting the stage to 301 must reach the text area after one 0.1 s wait, so the panel
		// rereads the counter during frames.
		GameManager._enemyStatus._stageCount = 301;
		Run("wait 0.1");
		var shown = Show();
		Assert.DoesNotContain("error:", shown);
		Assert.Contains("Story/Gold: " + Gold, shown);
		Assert.Contains("Story/TapDamage: " + GameManager._playerStatus._allTapDamage.GetValue(), shown);
		Assert.Contains("Story/TextArea: Lyric-301", shown);
		Assert.Contains("Story/TapDamageHead: " + Localization.Get("PlayerStatus-06"), shown);
	}

	[Fact]
	public void Job14_SettingsMuteLanguageWindowsRestoreAndDebug()
	{
		Host.Start();
		Run("wait 0.5", "click SettingButton", "click _bgmOnButton", "click _seOnButton");
		Assert.True(GameManager._systemStatus._isBgmMute && GameManager._systemStatus._isSeMute);
		Assert.Equal(0f, AudioManager.getInstance().bgmVolume);
		Assert.True(Active("_bgmOffButton") && !Active("_bgmOnButton"));
		// In this build this button switches the text to English and brings up _langEngButton.
		Run("click _langJpButton");
		var shown = Show();
		Assert.Contains("Story/Attack: Attack", shown);
		Assert.DoesNotContain("攻撃", shown);
		Assert.True(Active("_langEngButton"));

		// Both windows set timeScale to 0 while open, and closing the last one sets it back to 1.
		Run("click _manualButton");
		Assert.True(Active("ManualWindow"));
		Assert.Equal(0f, Time.timeScale);
		Run("click ManualClose", "click _creditButton");
		Assert.True(Active("StaffWindow"));
		Run("click StaffClose");
		Assert.Equal(1f, Time.timeScale);

		Run("click SettingButton", "click _RestoreButton", "wait 1.2");
		Assert.False(PaymentManager.Instance.isCommunicating);
		Assert.True(PaymentManager.Instance.isRestored);

		var gold = Gold;
		var orb = GameManager._systemStatus._orb.GetValue();
		// Get-all-weapons leaves weapon 30 equipped, and closing hides the Setting panel.
		Run("click _debugAddGold", "click _debugAddMaterial", "click _debugGetAllWeapon", "click _debugAllAllyMaxLevel", "click _closeButton");
		Assert.NotEqual(gold, Gold);
		Assert.NotEqual(orb, GameManager._systemStatus._orb.GetValue());
		Assert.Equal(30, GameManager._weaponStatus._currentWeaponId);
		Assert.True(GameManager._allyStatus._allyList.All(a => a._isUnlock));
		Assert.False(Active("Setting"));

		// A restart resumes the language and the mute from the save.
		Run("pause");
		// The statics are not refreshed here; only the language and the mute are reset by hand, so
		// the save written by pause is what restores them.
		EngineHost.Reset();
		Localization.ChangeLangage(Localization.Langage.Japanese);
		GameManager._systemStatus._isBgmMute = false;
		Host.Start();
		Assert.Contains("Story/Attack: Attack", Show());
		Assert.True(GameManager._systemStatus._isBgmMute);
		Assert.Equal(0f, AudioManager.getInstance().bgmVolume);
	}

	/// <summary>
	/// Runs a purchase that fails in the stubs. While it runs, DontTouch blocks input, time stops
	/// and Buy2 refuses clicks, which the host logs. After 1.5 s everything is restored and item 1
	/// stays locked.
	/// </summary>
	void BuyFails()
	{
		Run("wait 1.2", "click OrbTabButton", "click Buy1");
		Assert.True(Active("DontTouch"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(PaymentManager.Instance.isPurchaseing);
		Run("click Buy2"); // not interactable meanwhile
		Assert.Contains("Buy2 is not interactable", output.ToString());
		Run("wait 1.5");
		Assert.False(Active("DontTouch"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(PaymentManager.Instance.isPurchaseing);
		Assert.False(GameManager._shopItemStatus.statusList[0]._isUnlock);
		Assert.Contains("ShopItem1/ButtonText: " + Localization.Get("OrbStore-1"), Show());
	}

	[Fact]
	public void Job15_ShopPurchaseStaysLockedAndRestoreUnlocksOwned()
	{
		Host.Start();
		BuyFails();
		// A restore unlocks only the items the store reports as owned, here list index 2, and
		// leaves the failed purchase locked.
		IOSInAppPurchaseManager.Instance.MarkOwnedForTest("junction.taptap.item_orb003");
		Run("click SettingButton", "click _RestoreButton", "wait 1.2");
		Assert.True(GameManager._shopItemStatus.statusList[2]._isUnlock);
		Assert.False(GameManager._shopItemStatus.statusList[0]._isUnlock);
		Assert.Contains("ShopItem3/ButtonText: " + Localization.Get("OrbStore-2"), Show());
	}

	[Fact]
	public void Job15_AndroidPathLikewise()
	{
		// Set before Start so that the start takes the Android billing path through the same
		// steps.
		Application.platform = RuntimePlatform.Android;
		Host.Start();
		BuyFails();
		AndroidBilling.Instance.MarkOwnedForTest("junction.taptap.item_orb002");
		Run("click SettingButton", "click _RestoreButton", "wait 1.2");
		Assert.True(GameManager._shopItemStatus.statusList[1]._isUnlock);
		Assert.False(GameManager._shopItemStatus.statusList[2]._isUnlock);
	}

	[Fact]
	public void Job16_TownGivesMedalsResetsAndReturnsToBattle()
	{
		Host.Start();
		Run("wait 0.5");
		GameManager._enemyStatus._stageCount = 25;
		GameManager._systemStatus._gold.Plus(new NumberValue(5000000f));
		GameManager.getInstance().DebugGetAllWeapon();
		// The orb is cloned before the town visit, so the expected value is the old orb plus
		// totalMedal.
		var orb = GameManager._systemStatus._orb.Clone();
		Run("click TownButton", "wait 0.5");
		Assert.Equal("Town", Application.loadedLevelName);
		var reward = GameManager._townReward;
		Assert.Equal(25, reward.stageCount);
		Assert.Equal(30, reward.weaponCount);
		orb.Plus(reward.totalMedal);
		Assert.Equal(orb.GetValue(), GameManager._systemStatus._orb.GetValue());
		Assert.Equal("0", Gold);
		Assert.Equal(1, GameManager._enemyStatus._stageCount);
		Assert.Equal(1, GameManager._weaponStatus._currentWeaponId);
		// Taps up to 20 times, 0.7 s apart, until the result screen offers GotoBattle.
		for (int i = 0; i < 20 && !Active("GotoBattle"); i++) Run("click TapArea", "wait 0.7");
		var shown = Show();
		Assert.Contains("ResultALL/medalText: MEDAL = " + reward.totalMedal.GetValue(), shown);
		Assert.Contains("ResultSTAGE/medalText: x 25", shown);
		Run("click GotoBattle", "wait 0.5");
		Assert.Equal("Battle", Application.loadedLevelName);
		// After the return to battle the orb is unchanged, so the medals are paid only once.
		Assert.Equal(orb.GetValue(), GameManager._systemStatus._orb.GetValue());
	}
}
