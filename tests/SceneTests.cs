using System;
using Xunit;

// Issue 3: every scene the scripts load ("Game" is the NewGame scene again) opens from a fresh data folder and plays ten seconds with no exception.
public class SceneTests : IDisposable
{
	public SceneTests() { LobbyPlay.NewData(); }

	public void Dispose() { LobbyPlay.End(); }

	[Theory]
	[InlineData("Logo2")]
	[InlineData("tutorial")]
	[InlineData("Lobby")]
	[InlineData("Pets")]
	[InlineData("NewGame")]
	public void EachSceneOpensAndRunsTenSecondsWithoutAnError(string scene)
	{
		GamePlayer.Boot(scene);
		string said = GamePlayer.Exec("wait 10") + GamePlayer.Exec("show");
		Assert.Contains("scene: " + scene, said);
		Assert.DoesNotContain("ERROR: ", said);
		Assert.DoesNotContain("error: ", said);
	}
}
