using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from an empty engine and its own PlayerPrefs file.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

	protected EngineTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
		EngineHost.Reset();
		FreshStatics();
	}

	/// <summary>A new process starts the game's statics afresh; the tests share one process.</summary>
	protected static void FreshStatics()
	{
		foreach (var f in typeof(GameManager).GetFields(BindingFlags.Public | BindingFlags.Static))
			if (f.FieldType.IsClass && f.FieldType.GetConstructor(Type.EmptyTypes) != null) f.SetValue(null, Activator.CreateInstance(f.FieldType));
		GameManager._isActiveSignal = false;
		FlyWeaponIcon.isAlive = false;
		Localization.ChangeLangage(Localization.Langage.Japanese);
	}

	/// <summary>Boots the constants as the Boot scene does: DebugReadFile reads them in Awake.</summary>
	protected static ConstGameDataObject BootConstants()
	{
		new GameObject("DebugReadFile").AddComponent<DebugReadFile>();
		return SingletonMonoBehaviour<ConstGameData>.getInstance().constdata;
	}

	protected readonly StringWriter output = new StringWriter();

	/// <summary>Runs commands through the start; gives what they printed.</summary>
	protected string Run(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (var c in commands) Host.Execute(c, output);
		return output.ToString().Substring(start);
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
		FreshStatics();
		File.Delete(prefsPath);
	}
}
