// The scene table: each scene name the scripts load (compared without case) and the builder that makes its objects.
using System;
using System.Collections.Generic;

public static class Scenes
{
	static readonly Dictionary<string, Action> table = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase)
	{
		{ "Logo2", LogoScene.Build },
		{ "tutorial", TutorialScene.Build },
		{ "Lobby", LobbyScene.Build },
		{ "Pets", PetsScene.Build },
		{ "NewGame", () => StageScene.Build("NewGame") },
		{ "Game", () => StageScene.Build("Game") },
	};

	// Engine.SceneBuilder: builds the named scene; false when it has no builder.
	public static bool Build(string name)
	{
		Action build;
		if (!table.TryGetValue(name, out build))
			return false;
		build();
		return true;
	}
}
