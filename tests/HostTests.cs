using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start's scenes and commands: Boot into Battle, then taps until the first monster dies.</summary>
public class HostTests : EngineTest
{
	[Fact]
	public void BootLoadsBattleAndTapsKillTheMonster()
	{
		var output = new StringWriter();
		Host.Start();
		Host.Execute("wait 1", output);
		Assert.Equal("Battle", Application.loadedLevelName);
		for (int i = 0; i < 20 && GameManager._enemyStatus._zakoCount == 1; i++)
		{
			Host.Execute("click Monster", output);
			Host.Execute("wait 0.2", output);
		}
		Assert.Equal(2, GameManager._enemyStatus._zakoCount);
		Assert.False(GameManager._systemStatus._gold.CompareIsLess(new NumberValue(1f)));
		Host.Execute("show", output);
		Assert.Contains("stage 1 slot 2", output.ToString());
		Assert.False(Host.Execute("quit", output));
	}
}
