// The "tutorial" scene: TutorialManager with a Korean and an English root of TutorialValue pages, each page's
// children its steps (labels with Language's tutorial strings); the Appear fade ends in EndAppear, Disappear in GoLobby.
using UnityEngine;
using static SceneKit;

public static class TutorialScene
{
	// Pages (by Language's tutorial sections) and their steps' Language addresses: first..last.
	static readonly (string page, int first, int last)[] pages =
	{
		("Start", 309, 309), ("Lobby", 310, 317), ("PetShop", 318, 322), ("Character", 323, 325),
		("SkillUpgrade", 326, 328), ("StageSelect", 329, 332), ("StageReady", 333, 337), ("Game", 338, 352),
		("LevelUp", 353, 354), ("StageClear", 355, 356),
	};

	public static void Build()
	{
		GameObject ui = Obj("UI Root");
		TutorialManager manager = Obj<TutorialManager>("TutorialManager", ui);
		manager.tutorialRoot = new[] { Root("Korean", ui), Root("English", ui) };
		manager.Appear = Obj("Appear", ui);
		Add<UISprite>(manager.Appear);
		TweenAlpha appear = Tween<TweenAlpha>(manager.Appear, 1f, manager, "EndAppear", false);
		appear.from = 1f;
		appear.to = 0f;
		manager.Disappear = Art("Disappear", ui, false);
		TweenAlpha disappear = Tween<TweenAlpha>(manager.Disappear, 1f, manager, "GoLobby");
		disappear.from = 0f;
		disappear.to = 1f;
	}

	// One language's root: the pages (first one shown, steps hidden until the keys step through) and the hint.
	static GameObject Root(string name, GameObject ui)
	{
		GameObject root = Obj(name, ui, false);
		foreach (var p in pages)
		{
			GameObject page = Obj(p.page, root, p.page == "Start");
			Add<TutorialValue>(page);
			for (int a = p.first; a <= p.last; a++)
				Text(page, p.page + (a - p.first + 1), a).gameObject.SetActive(false);
		}
		Text(root, "Hint", 357);
		return root;
	}
}
