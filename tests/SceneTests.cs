using System;
using Xunit;

// Issue 3: every scene the scripts load opens from a fresh data folder and plays ten seconds with no exception.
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
	[InlineData("Game")]
	public void EachSceneOpensAndRunsTenSecondsWithoutAnError(string scene)
	{
		GamePlayer.Boot(scene);
		string said = GamePlayer.Exec("wait 10") + GamePlayer.Exec("show");
		Assert.Contains("scene: " + scene, said);
		Assert.DoesNotContain("ERROR: ", said);
		Assert.DoesNotContain("error: ", said);
	}
}
