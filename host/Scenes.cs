// The scenes, built as Unity loads them: the real classes of src/ on GameObjects, their serialized fields
// filled before Awake (each scene is built under an inactive root that is activated last), buttons wired to
// what the scene's buttons call (Instantiate rebinds a template's listeners to the clone), and the prefabs
// the code instantiates kept as templates under an inactive "Prefabs" object (like assets: they run nothing;
// Instantiate gives active clones).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using uTools;

/// <summary>
/// Each builder below shares the static root and prefabs that Begin sets, so a builder must run
/// from Begin to End without another builder starting in between.
/// </summary>
public static class Scenes
{
	public static void RegisterAll()
	{
		EngineHost.RegisterScene("Boot", Boot);
		EngineHost.RegisterScene("Battle", Battle);
		EngineHost.RegisterScene("Town", Town);
		// Manual, Staff and Ending all use the Back builder, and Ending reuses StaffSceneManager
		// under its own scene name.
		EngineHost.RegisterScene("Manual", () => Back<ManualSceneManager>("Manual"));
		EngineHost.RegisterScene("Staff", () => Back<StaffSceneManager>("Staff"));
		EngineHost.RegisterScene("Ending", () => Back<StaffSceneManager>("Ending"));
		EngineHost.RegisterScene("Test", Test);
	}

	/// <summary>
	/// Fx, FlyText, Row and the Prefabs parent read these fields, so any helper that uses prefabs
	/// needs Begin to have run for the scene being built.
	/// </summary>
	static Transform root, prefabs;
	/// <summary>
	/// DeclaredOnly returns only the fields of one class, so Field and Fill climb BaseType
	/// themselves; this is how private fields of base classes are reached.
	/// </summary>
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	static Transform Begin(string name)
	{
		var go = new GameObject(name, typeof(RectTransform));
		// The root starts inactive, so no component added under it runs Awake until End. Prefabs
		// is inactive in its own right, so templates stay inactive after End.
		go.SetActive(false);
		root = go.transform;
		prefabs = Ui("Prefabs", root, false).transform;
		return root;
	}

	/// <summary>
	/// Activating the root is what starts Awake and OnEnable on every active descendant, so every
	/// Set and Fill has to come before this call.
	/// </summary>
	static void End() { root.gameObject.SetActive(true); }

	static GameObject Ui(string name, Transform parent, bool active = true)
	{
		var go = new GameObject(name, typeof(RectTransform));
		// With worldPositionStays false, a new child keeps its default local transform under the
		// parent.
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	static Transform Ui(string name, GameObject parent, bool active = true) { return Ui(name, parent.transform, active).transform; }

	static Button Btn(string name, Transform parent, UnityAction call)
	{
		var b = Ui(name, parent).AddComponent<Button>();
		// A null call leaves the button without a listener. Builders use this when the handler's
		// component is created after the button and wired later.
		if (call != null) b.onClick.AddListener(call);
		return b;
	}

	/// <summary>
	/// Set runs before Fill, so fields given explicitly are already non-null and Fill leaves them
	/// alone.
	/// </summary>
	static T Add<T>(GameObject go, params object[] fields) where T : Component { return Fill(Set(go.AddComponent<T>(), fields)); }

	static T Add<T>(string name, Transform parent, params object[] fields) where T : Component { return Add<T>(Ui(name, parent), fields); }

	static FieldInfo Field(Type t, string name)
	{
		// The search starts at the runtime type and returns the first match going upward, so a
		// derived field hides a base field of the same name. A misspelt name throws
		// MissingFieldException while the scene is being built.
		for (; t != null; t = t.BaseType)
			if (t.GetField(name, All) is FieldInfo f) return f;
		throw new MissingFieldException(name);
	}

	/// <summary>Sets serialized fields by name: Set(c, "name1", value1, "name2", value2...).</summary>
	static T Set<T>(T c, params object[] fields)
	{
		// Arguments are read as pairs. For example, Set(c, "Id", 3, "button", b) sets two fields,
		// and an odd count throws on the last name. A value of the wrong type makes SetValue
		// throw.
		for (int i = 0; i < fields.Length; i += 2) Field(c.GetType(), (string)fields[i]).SetValue(c, fields[i + 1]);
		return c;
	}

	/// <summary>Gives every empty serialized GameObject / engine-component field a plain child of its own named after
	/// the field, and every ConstGameDataObject field the one asset.</summary>
	static T Fill<T>(T c) where T : Component
	{
		// The walk stops at MonoBehaviour, so fields of the engine base classes are never filled.
		for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			foreach (var f in t.GetFields(All))
			{
				var ft = f.FieldType;
				var v = f.GetValue(c);
				// Fields that are neither public nor [SerializeField] are skipped, as are fields
				// that already hold a value. A UnityEngine.Object counts as empty through its bool
				// conversion; for any other type, a non-null value counts as set. Boxed value
				// types are never null, so int, float and enum fields are never filled here.
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || (v is UnityEngine.Object o ? o : v != null)) continue;
				// The Transform branch uses IsAssignableFrom, so it also covers RectTransform
				// fields. Ui always creates a RectTransform.
				if (ft == typeof(GameObject)) f.SetValue(c, Ui(f.Name, c.transform));
				else if (typeof(Transform).IsAssignableFrom(ft)) f.SetValue(c, Ui(f.Name, c.transform).transform);
				else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract
					&& ((ft.Namespace ?? "").StartsWith("UnityEngine") || ft.Namespace == "uTools" || ft == typeof(UGuiLongPress)))
					f.SetValue(c, Ui(f.Name, c.transform).AddComponent(ft));
				else if (ft == typeof(ConstGameDataObject)) f.SetValue(c, Resources.Load("Data/ConstGameData"));
			}
		return c;
	}

	static List<T> Many<T>(GameObject parent, string name, int n, bool active = true) where T : Component
	{
		// Names are numbered from 1. For example, Many<Image>(go, "Char", 12, false) gives Char1
		// to Char12, all inactive.
		return Enumerable.Range(1, n).Select(i => Ui(name + i, parent.transform, active).AddComponent<T>()).ToList();
	}

	static List<Sprite> Sprites(string name, int n) { return Enumerable.Range(1, n).Select(i => new Sprite { name = name + i }).ToList(); }

	/// <summary>
	/// Effect templates are placed under prefabs, so they stay inactive and only their clones run.
	/// </summary>
	static List<GameObject> Fx(string name, int n) { return Enumerable.Range(1, n).Select(i => Ui(name + i, prefabs)).ToList(); }

	static T Tween<T>(GameObject go) where T : uTweener
	{
		var tw = go.AddComponent<T>();
		// A disabled Behaviour gets no Update, so the tween does nothing until code enables it.
		tw.enabled = false;
		return tw;
	}

	static Canvas Canvas(Transform r)
	{
		var canvas = r.gameObject.AddComponent<Canvas>();
		// This one camera is also passed to CameraManager and to BattleManager as EffectCamera.
		canvas.worldCamera = Ui("Camera", r).AddComponent<Camera>();
		return canvas;
	}

	static void Boot()
	{
		var r = Begin("Boot");
		Add<DebugReadFile>("DebugReadFile", r);
		// The Clear listener is BootLoadingManager.Clear, bound to the component created in the
		// same expression.
		Btn("Clear", r, Add<BootLoadingManager>("BootLoading", r).Clear);
		End();
	}

	/// <summary>Manual, Staff and Ending: a picture and a button back to battle.</summary>
	static void Back<T>(string name) where T : MonoBehaviour
	{
		var r = Begin(name);
		// The GotoBattle button gets no listener here; the scene manager receives it through
		// gotoBattleButton.
		Add<T>(name + "Scene", r, "gotoBattleButton", Btn("GotoBattle", r, null));
		End();
	}

	/// <summary>The test scripts' scene: pressing Play runs their Start, which logs their lines.</summary>
	static void Test()
	{
		var r = Begin("Test");
		Add<LocalizationTest>("LocalizationTest", r);
		Add<Test_NumberValue>("Test_NumberValue", r);
		End();
	}

	static void Town()
	{
		var r = Begin("Town");
		var town = Add<TownManager>("TownManager", r);
		var gotoBattle = Btn("GotoBattle", r, town.OnGoToBattle).gameObject;
		// GotoBattle starts hidden, and ResultButton receives it as Target.
		gotoBattle.SetActive(false);
		var result = Ui("Result", r);
		var rsm = Add<ResultStateManager>(result, "Talk", Ui("Talk", result.transform).AddComponent<Text>());
		Btn("TapArea", r, rsm.OnTap);
		// Ids follow creation order: Talk0, then each ResultType in enum order, then Talk1 and
		// ResultButton. With three ResultType values, the Ids would be 1, 2–4, 5 and 6.
		int id = 1;
		Add<ResultTalk>("Talk0", result.transform, "Id", id++, "SubId", 0);
		foreach (ResultType t in Enum.GetValues(typeof(ResultType)))
			Add<ResultSegmentController>("Result" + t, result.transform, "Id", id++, "rType", t);
		Add<ResultTalk>("Talk1", result.transform, "Id", id++, "SubId", 1);
		Add<ResultButton>("ResultButton", result.transform, "Id", id++, "Target", gotoBattle);
		End();
	}

	static GameObject FlyText(string name, FlyTextControl.TextType type)
	{
		var go = Ui(name, prefabs);
		// The tween and the RectTransform live on the template itself, and its twelve Char images
		// start inactive.
		Add<FlyTextControl>(go, "textType", type, "tweenPosition", Tween<uTweenPosition>(go), "myRectTrans", go.GetComponent<RectTransform>(),
			"imageList", Many<Image>(go, "Char", 12, false));
		return go;
	}

	/// <summary>A segment row of a tab: the level-up button carries the long press.</summary>
	static GameObject Row<T>(string kind, Action<T> extra = null) where T : SegmentControllerBase
	{
		var go = Ui(kind + "Row", prefabs);
		var levelUp = Ui(kind + "LevelUp", go.transform);
		// The button and the long press are set before Fill, and extra also runs before Fill, so
		// Fill does not replace what either of them set.
		var c = Set(go.AddComponent<T>(), "LevelUPButton", levelUp.AddComponent<Button>(), "LongPress", levelUp.AddComponent<UGuiLongPress>());
		extra?.Invoke(c);
		Fill(c);
		return go;
	}

	static GameObject Tab<T>(string name, Transform tabs, int count, GameObject row, params object[] fields) where T : ChildTabManagerBase
	{
		var go = Ui(name, tabs, false);
		// The extra fields are appended after the base ones, and Set assigns in order, so a
		// repeated name ends up with the later value.
		Add<T>(go, new object[] { "SegmentNum", count, "Parent", Ui("Content", go).gameObject, "PrefSegment", row }.Concat(fields).ToArray());
		return go;
	}

	static void Battle()
	{
		var r = Begin("Battle");
		var canvas = Canvas(r);
		var cam = canvas.worldCamera;
		var constData = Resources.Load("Data/ConstGameData");
		var fx = Ui("Effects", r).transform;
		var dontTouch = Ui("DontTouch", r, false);
		var flyText = FlyText("FlyText", FlyTextControl.TextType.W);
		var flyGold = FlyText("FlyGold", FlyTextControl.TextType.Y);
		var flyWeapon = Ui("FlyWeapon", prefabs);
		Add<FlyWeaponIcon>(flyWeapon, "tweenPosition", Tween<uTweenPosition>(flyWeapon));

		Add<CameraManager>("CameraManager", r, "EffectCamera", cam);
		Add<CommonViewManager>("CommonViewManager", r);
		Add<ImageManager>("ImageManager", r);
		Add<CharacterManager>("CharacterManager", r);

		var drop = Ui("BossDrop", r);
		var dropImage = drop.AddComponent<Image>();
		var dropButton = drop.AddComponent<Button>();
		// The boss drop starts hidden and not clickable.
		dropImage.enabled = false;
		dropButton.interactable = false;
		var bossDrop = Add<BossDropController>(drop, "rectTrans", drop.GetComponent<RectTransform>(), "button", dropButton, "image", dropImage,
			"TreasureSprites", Sprites("Treasure", 6), "ParticleMaterialList", Fx("Material", 3), "PrefFlyWeapon", flyWeapon, "PrefFlyText", flyGold);
		dropButton.onClick.AddListener(bossDrop.OnClick);

		var bm = Add<BattleManager>("BattleManager", r, "bossDrop", bossDrop, "_topCanvas", canvas, "EffectCamera", cam, "PrefFlyText", flyText,
			"EffectParent", fx, "PrefExprosionList", Fx("Explosion", 3), "PrefTapEffect", Fx("TapEffect", 1)[0], "PrefTapEffectSP", Fx("TapEffectSP", 1)[0],
			"PrefCoinPerticleList", Fx("Coin", 3), "DontTouch", dontTouch);
		Btn("Monster", r, bm.OnAttack);
		Btn("BossBattle", r, bm.OnBossBattle);
		Btn("TownButton", r, () => GameManager.getInstance().GotoScene("Town"));
		// The offer window: it claims the offline gold only while an offer is pending.
		Btn("SuspendGold", r, () => { if (GameManager._suspendStatus != null && GameManager._suspendStatus._isSuspendGoldGet) GameManager.getInstance().GetSuspendGold(); });
		// Each iteration's name is captured separately, so each debug button calls its own
		// BattleManager method by reflection, with the argument 1.
		foreach (var name in new[] { "LevelUp", "LevelUpSkillA", "LevelUpSkillB", "LevelUpSkillC", "LevelUpSkillD", "LevelUpSkillE" })
			Btn("Debug" + name, r, () => typeof(BattleManager).GetMethod(name).Invoke(bm, new object[] { 1 }));
		Btn("DebugAddOrb", r, bm.DebugAddOrb);

		// Tabs: the slider with the four tab panels and their segment rows.
		var tabs = Ui("Tabs", r).transform;
		tabs.localPosition = new Vector3(0, -547, 0); // placed closed, where TabManager's slide starts
		var newIcon = Ui("NewIcon", tabs).AddComponent<Image>();
		newIcon.enabled = false;
		// PlayerLevelUp is created first so it can be handed to SkillTabManager. It is then moved
		// under the skill tab panel and shown and hidden with it.
		var playerLevelUp = Btn("PlayerLevelUp", tabs, null);
		var skillTab = Tab<SkillTabManager>("SkillTab", tabs, 5, Row<SkillSegmentController>("Skill"), "PlayerLvUpBtn", playerLevelUp);
		playerLevelUp.transform.SetParent(skillTab.transform, false);
		playerLevelUp.onClick.AddListener(skillTab.GetComponent<SkillTabManager>().OnLevelUP_Player);
		var orbTab = Tab<OrbTabManager>("OrbTab", tabs, 3, Row<OrbSegmentController>("Orb"));
		var tm = Add<TabManager>(tabs.gameObject, "tweenPos", Tween<uTweenPosition>(tabs.gameObject), "NewIcon", newIcon,
			"TabWeapon", Tab<WeaponTabManager>("WeaponTab", tabs, 30, Row<WeaponSegmentController>("Weapon")),
			"TabAlly", Tab<AllyTabManager>("AllyTab", tabs, 20, Row<AllySegmentController>("Ally", row =>
			{
				// The ally row's extra gives it seven ability images and an ability button before
				// Fill runs.
				Set(row, "abilityList", Many<Image>(row.gameObject, "Ability", 7));
				Btn("AllyAbility", row.transform, row.OnAbilityClick);
			})),
			"TabSkill", skillTab,
			"TabOrb", orbTab);
		string[] tabNames = { "WeaponTabButton", "AllyTabButton", "SkillTabButton", "OrbTabButton" };
		for (int i = 0; i < 4; i++)
		{
			// The copy is needed because the for variable is shared by every lambda; without it,
			// every tab button would call OnTapTabButton(4).
			int index = i;
			Btn(tabNames[i], tabs, () => tm.OnTapTabButton(index));
		}

		var abilityGo = Ui("Ability", r);
		var popup = Ui("AbilityPopup", abilityGo, false);
		Add<AbilityManager>(abilityGo, "SegmentNum", 7, "Parent", Ui("Content", popup.gameObject).gameObject, "PrefSegment", Row<AbilitySegmentController>("Ability"),
			"Popup", popup.gameObject, "AllyIcon", Ui("AllyIcon", popup).AddComponent<Image>(), "Description", Ui("Description", popup).AddComponent<Text>());
		// The close button only hides the popup again.
		Btn("AbilityClose", popup, () => popup.gameObject.SetActive(false));

		// Skills: five buttons and the effect overlay.
		var skills = Ui("Skills", r).transform;
		var skillList = new List<SkillController>();
		for (int i = 1; i <= 5; i++)
		{
			// Skill ids run from 1 to 5, and the button, image and alpha tween sit on one object.
			// The onClick listener is added after the SkillController exists.
			var b = Btn("Skill" + i, skills, null);
			var sc = Add<SkillController>(b.gameObject, "Id", i, "button", b, "image", b.gameObject.AddComponent<Image>(), "utAlpha", Tween<uTweenAlpha>(b.gameObject));
			b.onClick.AddListener(sc.OnClick);
			skillList.Add(sc);
		}
		Add<SkillManager>(skills.gameObject, "Effecter", Ui("Effecter", skills).AddComponent<CanvasGroup>(), "SkillEffectSprites", Sprites("SkillEffect", 5), "SkillList", skillList);

		Add<StoryManager>("Story", r);
		var stage = Ui("StageProgress", r);
		// The three digit images and three max images match the three-digit string that Host.Show
		// passes to SetValue.
		Add<StageProgressController>(stage, "imageList", Many<Image>(stage, "Stage", 3), "bottomNumList", Many<Image>(stage, "StageMax", 3));

		// Flying treasure box, its rank-up popup and the box prefab.
		var rankGo = Ui("Rankup", r);
		var rankPopup = Ui("RankupPopup", rankGo, false);
		var yes = Btn("RankupYes", rankPopup, null);
		var no = Btn("RankupNo", rankPopup, null);
		var rank = Add<RankupTreasure>(rankGo, "PopupPanel", rankPopup.gameObject, "YesButton", yes, "NoButton", no,
			"PopText", Ui("PopText", rankPopup).AddComponent<Text>(), "RankSprites", Sprites("Rank", 6));
		yes.onClick.AddListener(rank.OnYesButton);
		no.onClick.AddListener(rank.OnNoButton);
		var box = Ui("TreasureBox", prefabs);
		var boxButton = box.AddComponent<Button>();
		var boxCtrl = Add<FlyingTreasureBox>(box, "image", box.AddComponent<Image>(), "rectTrans", box.GetComponent<RectTransform>(), "AliveTime", 10f,
			"CenterViewPort", new Vector3(0.5f, 0.7f, 0f), "moveRate", new Vector3(0.3f, 0.1f, 0f), "ParticleCoinList", Fx("BoxCoin", 3),
			"ParticleMaterialList", Fx("BoxMaterial", 3), "FlySprites", Sprites("Fly", 4), "PrefFlyText", flyGold, "PrefFlyWeapon", flyWeapon,
			"animator", box.AddComponent<Animator>());
		boxButton.onClick.AddListener(boxCtrl.OnTap);
		// The template is inactive, so ClipEvent's Start runs only on clones, and there it calls
		// FlyingTreasureBox.Play.
		Add<ClipEvent>(box, "method", "Play");
		var ftm = Add<FlyingTreasureManager>("FlyingTreasure", r, "ParentTreasure", Ui("TreasureParent", r).transform, "PrefTreasureBox", box,
			"PopRankUp", rank, "PrefExprosion", Fx("BoxExplosion", 1)[0], "EffectParent", fx);
		Btn("ForcePop", r, ftm.ForcePop);
		Add<DebugText>("DebugText", r);

		// Settings window with the manual and staff windows, and the orb tab's shop.
		var manual = Ui("ManualWindow", r, false);
		var staff = Ui("StaffWindow", r, false);
		// Both windows start inactive, and their close buttons get no listener here; each view
		// controller receives its button as _closeButton.
		var setting = Add<SettingViewController>(Ui("Setting", r, false),
			"_manualWindow", Add<ManualViewController>(manual, "_closeButton", Btn("ManualClose", manual.transform, null)),
			"_staffWindow", Add<StaffViewController>(staff, "_closeButton", Btn("StaffClose", staff.transform, null)));
		Btn("SettingButton", r, setting.OpenWindow);
		// The shop sits under the inactive OrbTab panel, so the shop items are shown only while
		// that tab is.
		var shop = Ui("Shop", orbTab.transform);
		var segments = new List<PaymentSegment>();
		for (int i = 1; i <= 4; i++)
		{
			var b = Btn("Buy" + i, Ui("ShopItem" + i, shop), null);
			// The PaymentSegment goes on the ShopItem parent, not on the Buy button it controls.
			var seg = Add<PaymentSegment>(b.transform.parent.gameObject, "ItemID", i, "button", b);
			b.onClick.AddListener(seg.OnClick);
			segments.Add(seg);
		}
		var psm = Add<PaymentSegmentManager>(shop.gameObject, "PaymentSegList", segments);
		Btn("UpdateFlags", shop.transform, psm.UpdateFlags);
		Btn("DebugResetFlags", shop.transform, psm.DebugResetFlags);

		// Scene parts no code of src/ calls: the enemy view (its button places the enemy display at the deploy point),
		// the barrage (taps on every tick while toggled on; off at start) and the ground the burst pieces land on.
		var view = Add<BattleViewManager>("BattleView", r, "modelDeployGameObject", Field(typeof(BattleManager), "modelDeployGameObject").GetValue(bm));
		var display = (GameObject)Field(typeof(BattleManager), "modelDisplayGameObject").GetValue(bm);
		Btn("DisplayEnemy", r, () => view.DisplayEnemy(display));
		var barrageButton = Btn("Barrage", r, null);
		// A fresh UnityEvent is assigned so that a listener can be added. The component starts
		// disabled, and the Barrage button toggles it.
		var barrage = Add<BarrageAttack>(barrageButton.gameObject, "TimerTick", 0.1f, "OnTick", new UnityEvent());
		barrage.OnTick.AddListener(bm.OnAttack);
		barrage.enabled = false;
		barrageButton.onClick.AddListener(barrage.OnOffToggle);
		Add<GroundParts>("Ground", r);
		End();
	}
}

/// <summary>Stands in for a prefab's spawn clip, whose animation event calls `method` on the object at its start
/// (the flying treasure box's clip calls FlyingTreasureBox.Play: nothing in the code does).</summary>
public class ClipEvent : MonoBehaviour
{
	/// <summary>
	/// This is the name of the method that SendMessage calls on every component of this object.
	/// </summary>
	public string method;

	/// <summary>
	/// Start runs once, when a clone first becomes active.
	/// </summary>
	void Start() { SendMessage(method); }
}
