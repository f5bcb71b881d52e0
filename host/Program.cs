// The start: builds the scenes (Scenes.cs), loads Boot and plays the game by commands read from stdin, one a line:
//   wait SECONDS | click OBJECT[#N] | hold OBJECT[#N] SECONDS | pause | resume | show | load SCENE | quit
// Frames run only during wait/hold, plus a few after each command so its effects apply (one after load).
// While paused no frames run (wait only lets real time pass) and no click or hold is taken, as in a paused app.
// OBJECT#N is the Nth active object of that name.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	static bool paused;

	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null && Execute(line, Console.Out)) { }
		if (!paused) EngineHost.SendPause(true);
	}

	/// <summary>Registers the scenes, loads Boot and runs frames until it has moved on.</summary>
	public static void Start()
	{
		paused = false;
		Scenes.RegisterAll();
		EngineHost.LoadScene("Boot");
		Frames(10);
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) EngineHost.Frame();
	}

	static float Seconds(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Execute(string line, TextWriter output)
	{
		var a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return true;
		try
		{
			switch (a[0])
			{
				case "quit":
					return false;
				case "show":
					Show(output);
					return true;
				case "load": // one frame: Start runs, and Boot's own load of Battle (a frame later) leaves Clear clickable
					EngineHost.LoadScene(a[1]);
					Frames(1);
					return true;
				case "pause":
				case "resume":
					paused = a[0] == "pause";
					EngineHost.SendPause(paused);
					break;
				case "wait":
					if (paused) Thread.Sleep((int)(Seconds(a[1]) * 1000));
					else EngineHost.Run(Seconds(a[1]));
					break;
				case "click":
				case "hold":
					if (paused) // an app in the background takes no input
					{
						output.WriteLine("paused: resume first");
						return true;
					}
					var go = Find(a[1]);
					if (go == null)
					{
						output.WriteLine("no active " + a[1]);
						return true;
					}
					var button = go.GetComponent<Button>();
					bool locked = button != null && !button.interactable; // as the player found it (the click may lock it)
					EngineHost.PointerDown(go); // up sends the click: a Button's onClick
					if (a[0] == "hold") EngineHost.Run(Seconds(a[2]));
					EngineHost.PointerUp(go);
					if (locked) output.WriteLine(a[1] + " is not interactable");
					break;
				default:
					output.WriteLine("unknown command " + a[0]);
					return true;
			}
			if (!paused) Frames(3);
		}
		catch (Exception e)
		{
			output.WriteLine("error: " + (e.InnerException ?? e));
		}
		return true;
	}

	static GameObject Find(string name)
	{
		var p = name.Split('#');
		int n = p.Length > 1 ? int.Parse(p[1]) : 1;
		return EngineHost.AllGameObjects.Where(g => g != null && g.activeInHierarchy && g.name == p[0]).Skip(n - 1).FirstOrDefault();
	}

	static string V(NumberValue v) { return v == null ? "-" : v.GetValue(); }

	/// <summary>What the player sees: the scene, the counters, the enemy and every active text.</summary>
	static void Show(TextWriter o)
	{
		var s = GameManager._systemStatus;
		var e = GameManager._enemyStatus;
		o.WriteLine("scene {0}  gold {1}  material {2}  medals {3}", Application.loadedLevelName, V(s._gold), V(s._material), V(s._orb));
		if (e._status != null)
		{
			var battle = UnityEngine.Object.FindObjectOfType<BattleManager>();
			o.WriteLine("stage {0} slot {1}{2}  enemy HP {3}/{4}{5}{6}", e._stageCount, e._zakoCount, e._isRetireBoss ? " (boss retreated)" : "",
				V(e._status._currentHp), V(e._status._maxHp), e._status._isDead ? " dead" : "",
				battle != null && e._zakoCount == 11 ? string.Format("  boss time {0:0.0}", battle.BossTime) : "");
			foreach (var stage in UnityEngine.Object.FindObjectsOfType<StageProgressController>()) stage.SetValue(e._stageCount.ToString("000"));
		}
		var shown = new[] { "WeaponTab", "AllyTab", "SkillTab", "OrbTab", "NewIcon", "AbilityPopup", "Setting", "ManualWindow", "StaffWindow", "_japaneseImage", "_englishImage",
			"BossDrop", "TreasureBox(Clone)", "RankupPopup", "DontTouch", "GotoBattle" }.Where(n => Find(n) is GameObject g && g.GetComponent<Image>() is var i && (i == null || i.enabled));
		o.WriteLine("shown: " + string.Join(", ", shown));
		if (GameManager._suspendStatus != null && GameManager._suspendStatus._isSuspendGoldGet)
			o.WriteLine("offline gold {0} (click SuspendGold)", V(GameManager._suspendStatus._suspendGold));
		foreach (var t in EngineHost.AllGameObjects.Where(g => g != null && g.activeInHierarchy).SelectMany(g => g.GetComponents<Text>()))
			if (t.enabled && !string.IsNullOrEmpty(t.text))
				o.WriteLine("  {0}/{1}: {2}", t.transform.parent != null ? t.transform.parent.name : "", t.name, t.text.Replace("\n", " | "));
	}
}
