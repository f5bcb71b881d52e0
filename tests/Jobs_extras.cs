using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 19-21: the side scenes and Boot's Clear, the number display and the test scripts, and the
/// scene parts that no code of src/ calls.</summary>
public class Jobs_extras : EngineTest
{
	static GameObject Live(string name) { return EngineHost.AllGameObjects.FirstOrDefault(g => g.activeInHierarchy && g.name == name); }

	[Fact]
	public void ManualAndStaffGoBackToBattleAndBootClearDeletesTheSave()
	{
		Host.Start();
		Run("wait 0.5", "click DebugAddOrb", "click SettingButton", "click _langJpButton", "click _closeButton", "pause", "resume");
		Assert.True(PlayerPrefs.HasKey("BattleSystemStatus"));

		// English was chosen: the manual scene shows the English picture.
		Run("load Manual");
		Assert.NotNull(Live("_englishImage"));
		Assert.Null(Live("_japaneseImage"));
		Run("click GotoBattle", "load Staff", "click GotoBattle");
		Assert.Equal("Battle", Application.loadedLevelName);
		Assert.Equal("100.00zz", GameManager._systemStatus._orb.GetValue());

		Run("load Boot", "click Clear");
		Assert.False(PlayerPrefs.HasKey("BattleSystemStatus"));
		Run("wait 0.5", "show");
		Assert.Equal("Battle", Application.loadedLevelName);
		Assert.Equal("0", GameManager._systemStatus._orb.GetValue());
		Assert.Equal(1, GameManager._enemyStatus._stageCount);
	}

	[Fact]
	public void ShownNumbersUseOnlyTheGlyphsImageManagerHolds()
	{
		Host.Start();
		Run("wait 0.5", "click SettingButton", "click _debugAddGold", "click _closeButton", "show");
		Assert.Contains("gold 100.00zz", output.ToString());
		var glyphs = ImageManager.Instance.wText;
		Assert.All(GameManager._systemStatus._gold.GetValue(), ch => Assert.True(glyphs.ContainsKey(ch.ToString())));

		// Every unit from none to "zz" (group 680) prints with keyed glyphs; from group 31 on, two letters.
		for (int group = 0; group <= 680; group++)
			Assert.All(new NumberValue(1, -3 * group).GetValue(), ch => Assert.True(glyphs.ContainsKey(ch.ToString())));
		Assert.Equal("1.23M", new NumberValue(1234567, 0).GetValue());
		Assert.Equal("1.00aa", new NumberValue(1000000000000000, 0).GetValue());
		Assert.Equal("1.00T", new NumberValue(1, -12).GetValue());
		Assert.Equal("1.00az", new NumberValue(1, -90).GetValue());
		Assert.Equal("1.00ba", new NumberValue(1, -93).GetValue());
		Assert.Equal("1.00zz", new NumberValue(1, -2040).GetValue());
		// Past "zz" the value is held at its largest.
		var over = new NumberValue(100, -2041);
		over.Multiplied(new NumberValue(10, 0));
		Assert.Equal("999.99zz", over.GetValue());

		// A sum past the ulong range keeps its scale.
		var big = new NumberValue(9900000000, 0);
		big.Multiplied(new NumberValue(990000000, 0));
		big.Plus(big.Clone());
		Assert.Equal("19.60ab", big.GetValue());
		// The zero left by spending all of a value is less than any amount.
		var zero = new NumberValue(5, -3);
		zero.Minus(new NumberValue(5, -3));
		Assert.True(zero.CompareIsLess(new NumberValue(100f)));
		Assert.False(new NumberValue(100f).CompareIsLess(zero));
		// A double keeps its digits: no truncation, no culture's comma, no exponent.
		var price = new NumberValue(1000f);
		price.Multiplied(1.15);
		Assert.Equal("1.15K", price.GetValue());
		var tiny = new NumberValue(100000000f);
		tiny.Multiplied(0.000015);
		Assert.Equal("1.50K", tiny.GetValue());
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			var half = new NumberValue(1000f);
			half.Multiplied(1.5);
			Assert.Equal("1.50K", half.GetValue());
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void TestScriptsLogTheirValuesOnStart()
	{
		Host.Start();
		Localization.ChangeLangage(Localization.Langage.English);
		var log = new StringWriter();
		var stdout = Console.Out;
		Environment.SetEnvironmentVariable("UNITY_LOG", "1");
		Console.SetOut(log);
		try
		{
			Run("load Test");
		}
		finally
		{
			Console.SetOut(stdout);
			Environment.SetEnvironmentVariable("UNITY_LOG", null);
			Localization.ChangeLangage(Localization.Langage.Japanese);
		}
		Assert.Equal(new[] { "Localization check", "100" }, log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(s => s.TrimEnd('\r')));
	}

	[Fact]
	public void DisplayEnemyPlacesTheEnemyAtTheDeployPoint()
	{
		Host.Start();
		Run("wait 0.5", "click DisplayEnemy");
		var deploy = Live("modelDeployGameObject").transform;
		var display = Live("modelDisplayGameObject").transform;
		Assert.Same(deploy, display.parent);
		Assert.Equal(Vector3.zero, display.localPosition);
		Assert.Equal(Vector3.one, display.localScale);
		Assert.NotEmpty(display.GetComponentsInChildren<CharacterTmp>());
	}

	[Fact]
	public void BarrageTapsOnEveryTickUntilToggledOff()
	{
		Host.Start();
		Run("wait 0.5", "click Barrage", "wait 1");
		Assert.True(GameManager._enemyStatus._zakoCount > 1 || GameManager._enemyStatus._status._currentHp.CompareIsLess(GameManager._enemyStatus._status._maxHp));
		Run("click Barrage", "wait 1");
		string hp = GameManager._enemyStatus._status._currentHp.GetValue();
		int slot = GameManager._enemyStatus._zakoCount;
		Run("wait 0.5");
		Assert.False(Live("Barrage").GetComponent<BarrageAttack>().enabled);
		Assert.Equal(hp, GameManager._enemyStatus._status._currentHp.GetValue());
		Assert.Equal(slot, GameManager._enemyStatus._zakoCount);
	}

	[Fact]
	public void BurstPiecesStopOnTheGround()
	{
		Host.Start();
		Run("wait 0.5");
		for (int i = 0; i < 20 && GameManager._enemyStatus._zakoCount == 1; i++) Run("click Monster", "wait 0.2");
		// The dead monster's pieces fly (not kinematic) with their colliders on; each one hits the ground.
		var pieces = UnityEngine.Object.FindObjectsOfType<Rigidbody>().Where(r => !r.isKinematic).ToList();
		Assert.NotEmpty(pieces);
		var ground = Live("Ground");
		foreach (var piece in pieces) ground.SendMessage("OnCollisionEnter", new Collision(piece.gameObject));
		Assert.All(pieces, r => Assert.True(r.isKinematic && !r.GetComponent<Collider>().enabled));
	}

	[Fact]
	public void ShopFlagsRefreshAndForcePopMakesOneBox()
	{
		Host.Start();
		Run("wait 0.5", "click OrbTabButton", "pause");
		// No frames run while paused, and the buttons are invoked straight: only UpdateFlags shows the item as bought.
		GameManager._shopItemStatus.statusList[0]._isUnlock = true;
		var buy = Live("Buy1").GetComponent<Button>();
		Assert.True(buy.interactable);
		Live("UpdateFlags").GetComponent<Button>().onClick.Invoke();
		Assert.False(buy.interactable);
		Assert.Equal(Localization.Get("OrbStore-2"), Live("ShopItem1").GetComponent<PaymentSegment>().ButtonText.text);
		// Resetting consumes items on Android only; nothing here takes the item back.
		Application.platform = RuntimePlatform.Android;
		Live("DebugResetFlags").GetComponent<Button>().onClick.Invoke();
		Assert.True(GameManager._shopItemStatus.statusList[0]._isUnlock);

		Run("resume", "click ForcePop", "click ForcePop");
		Assert.Single(EngineHost.AllGameObjects, g => g.name == "TreasureBox(Clone)");
	}
}
