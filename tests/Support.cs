using System;
using System.IO;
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
	}

	/// <summary>Boots the constants as the Boot scene does: DebugReadFile reads them in Awake.</summary>
	protected static ConstGameDataObject BootConstants()
	{
		new GameObject("DebugReadFile").AddComponent<DebugReadFile>();
		return SingletonMonoBehaviour<ConstGameData>.getInstance().constdata;
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
		File.Delete(prefsPath);
	}
}
