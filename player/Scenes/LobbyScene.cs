// The "Lobby" scene as Unity's scene holds it: the Lobby, UpgradeManager, PopupManager/PopupObjects (every popup
// template the lobby opens, with its tweens and buttons), UnityAD, UnityIAP, FBManager, gold and ad labels, the
// character row, the fades whose tween ends call the next scene's loader, and the game's singletons when the lobby
// is entered directly. Buttons are named after the method they call; popup buttons keep their PopupObjects names.
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

public static class LobbyScene
{
	public static void Build()
	{
		Globals();
		GameObject root = Obj("UI Root");
		Art("Background", root).AddComponent<FixFullScreen>();
		Lobby lobby = Obj<Lobby>("Lobby", root);
		UpgradeManager upgrade = Add<UpgradeManager>(lobby.gameObject);
		UnityAD ad = Obj<UnityAD>("UnityAD", root);
		FBManager fb = Obj<FBManager>("FBManager", root);
		lobby.iap = Obj<UnityIAP>("UnityIAP", root);
		PopupObjects po = Popups(root);
		PopupManager pm = po.GetComponent<PopupManager>();

		lobby.labelGold = new[] { Label(root, "Gold", "") };
		lobby.AdGift = new[] { Label(root, "AdGift", ""), Label(root, "AdGift", "") };
		// the character line-up, which the credits hide (PlayerSelecter.listPlayers): the selected one's buttons,
		// its name, and each character with its info button
		GameObject selected = Obj("SelectedCharacter", root);
		lobby.selectLabel = Text(selected, "SelectLabel", 2).gameObject;
		lobby.upgradeBtn = Hidden(Button(selected, null, lobby, "UpgradeBtn"));
		lobby.startBtn = Hidden(Button(selected, null, lobby, "StartBtn"));
		lobby.lockBtn = Hidden(Button(selected, null, lobby, "CharacterBuyBtn"));
		GameObject names = Obj("PlayerLabels", root);
		lobby.tweenPLAlpha = Tween<TweenAlpha>(names, 0.3f, play: false);
		lobby.tweenPLAlpha.from = 0f;
		lobby.tweenPLPosition = Tween<TweenPosition>(names, 0.3f, play: false);
		lobby.PlayerLabels = new GameObject[5];
		List<GameObject> players = new List<GameObject> { selected, names };
		string[] expl = { "Pladin", "Clown", "Barbarian", "Viking", "Alien" };
		for (int i = 0; i < 5; i++)
		{
			lobby.PlayerLabels[i] = Hidden(Text(names, "PlayerLabel", 75 + i * 2));
			UIButton select = Button(root, "SelectCharacter" + i, null, "Select");
			CharacterButton character = Add<CharacterButton>(select.gameObject);
			character.id = i;
			select.onClick[0].target = character;
			players.Add(select.gameObject);
			Button(select.gameObject, null, lobby, "OpenExpl" + expl[i]);
		}
		List<GameObject> menu = new List<GameObject>();
		foreach (string m in new[] { "ClickPetShop", "OpenSaveGame", "OpenLoadGame", "MoreGames" })
			menu.Add(Button(root, null, lobby, m).gameObject);
		foreach (string m in new[] { "OpenShop", "OpenSocialsService", "OpenRankSelecter", "OpenMissionSeleter" })
			menu.Add(Button(root, null, pm, m).gameObject);
		menu.Add(Button(root, null, ad, "OpenADGift").gameObject);
		LogoScene.Credits(root, menu, players);
		// the 2D animation renderers (the credits' frame animation draws through them)
		Obj<GraphicManagerFront>("GraphicManagerFront");
		Obj<GraphicManagerBack>("GraphicManagerBack");

		lobby.WhiteOut = Tween<TweenAlpha>(Art("WhiteOut", root, false), 0.5f, lobby, "EndWhiteOut");
		lobby.WhiteOut.to = 0f;
		lobby.fadeOut = Tween<TweenAlpha>(Art("FadeOut", root, false), 1f, lobby, "StageStart").gameObject;
		lobby.PetShop = Tween<TweenAlpha>(Art("PetShopFade", root, false), 1f, lobby, "GoPetShop").gameObject;
		lobby.fadeOut.GetComponent<TweenAlpha>().from = lobby.PetShop.GetComponent<TweenAlpha>().from = 0f;
		VolumeControl volume = Obj<VolumeControl>("BGM", root);
		volume.listener = Add<AudioSource>(volume.gameObject);
		volume.fadeOut = lobby.fadeOut.GetComponent<TweenAlpha>();

		// upgrade popup: level, value and bar of the eight stats, the gold, a Pre…UP button each
		UIPanel up = po.Upgrade = Pop(po, "Upgrade");
		UpgradeObjects uo = Add<UpgradeObjects>(up.gameObject);
		uo.root = up.gameObject;
		string[] stats = { "HP", "Recovery", "Speed", "Atomic", "Power", "Critical", "Balance", "BallSpeed" };
		string[] ups = { "PreHPUP", "PreHPRecoveryUP", "PreSpeedUP", "PreAtomicUP", "PreBallAttackUP", "PreBallCriticalUP", "PreBalance", "PreBallSpeedUP" };
		for (int i = 0; i < stats.Length; i++)
		{
			Set(uo, "Lv" + stats[i], Label(up.gameObject, "Lv" + stats[i], ""));
			Set(uo, "Value" + stats[i], Label(up.gameObject, "Value" + stats[i], ""));
			Set(uo, "progress" + stats[i], Obj<UIProgressBar>("progress" + stats[i], up.gameObject));
			Button(up.gameObject, null, upgrade, ups[i]);
		}
		uo.LabelGold = Label(up.gameObject, "UpgradeGold", "");
		Button(up.gameObject, null, pm, "CloseUpgrade");

		// stage select: eight stage buttons, the first seven locked by bStages (button off, lock shown)
		po.SelectStage = Pop(po, "SelectStage");
		Add<StageSelect>(po.SelectStage.gameObject).root = po.SelectStage.gameObject;
		po.SelectStageButtons = new UIButton[7];
		po.SelectStageLocks = new UISprite[7];
		for (int i = 0; i < 8; i++)
		{
			UIButton b = Button(po.SelectStage.gameObject, null, lobby, "Open" + (i + 1) + "Stage");
			if (i == 7)
				continue;
			po.SelectStageButtons[i] = b;
			po.SelectStageLocks[i] = Obj<UISprite>("Lock" + (i + 1), b.gameObject);
			Add<UILabel>(po.SelectStageLocks[i].gameObject).text = "locked";
		}
		Button(po.SelectStage.gameObject, null, pm, "ClosePopup");

		// ready popup: the stage's text, three item toggles, start (OnFadeOut) and close
		po.ReadyStage = Pop(po, "ReadyStage");
		po.ReadyStageExp = Label(po.ReadyStage.gameObject, "ReadyStageExp", "");
		po.ReadyStageItemPower = Item(po.ReadyStage.gameObject, "ReadyStageItemPower", TOGGLE.POWER);
		po.ReadyStageItemRecovery = Item(po.ReadyStage.gameObject, "ReadyStageItemRecovery", TOGGLE.RECOVERY);
		po.ReadyStageItemAtomic = Item(po.ReadyStage.gameObject, "ReadyStageItemAtomic", TOGGLE.ATOMIC);
		Button(po.ReadyStage.gameObject, null, lobby, "OnFadeOut");
		Button(po.ReadyStage.gameObject, null, lobby, "ReadyItem");

		// day bonus: the popup, and the day box it fills ten times (taken / today marks)
		po.DayBonus = Menu(po, "DayBonus", pm);
		po.DayBonusBox = Obj<Days>("DayBonusBox", po.gameObject, false);
		po.DayBonusBox.DayNumber = Label(po.DayBonusBox.gameObject, "DayNumber", "");
		po.DayBonusBox.Bonus = Label(po.DayBonusBox.gameObject, "Bonus", "");
		po.DayBonusBox.Success = Hidden(Label(po.DayBonusBox.gameObject, "Success", "taken"));
		po.DayBonusBox.SuccessNew = Hidden(Label(po.DayBonusBox.gameObject, "SuccessNew", "today"));

		// missions: the selector and the two lists (one row per mission, named by its index when filled)
		po.MissionSelecter = Menu(po, "MissionSelecter", pm, "OpenDayMission", "OpenNormalMission");
		po.DayMission = Missions<DayMissionObjects>(po, "DayMission", lobby, "OpenDayMission");
		po.NormalMission = Missions<NormalMissionObjects>(po, "NormalMission", lobby, "OpenNormalMission");

		po.RankSelecter = Menu(po, "RankSelecter", lobby, "OpenRank1", "OpenRank2", "OpenRank3", "OpenRank4");
		Button(po.RankSelecter.gameObject, null, pm, "OpenAchivement");
		po.Shop = Menu(po, "Shop", lobby, "IAP1", "IAP2", "IAP3");
		po.SocialsService = Menu(po, "SocialsService", fb, "CallInviteFriend", "FeedShare", "ShareGameInfo");
	}

	// The game's singletons that outlive scenes (made by the first scene), when a scene is entered directly.
	// Gives the pet table in use (a new one is filled at once: the pet shop lays its models out from it).
	internal static PlayerValues Globals()
	{
		PlayerValues values = PlayerValues.instance;
		if (InGameData.instance == null)
			Obj<InGameData>("InGameData");
		if (values == null)
			(values = Obj<PlayerValues>("PlayerValues")).ReInit();
		if (PlayService.instance == null)
			Obj<PlayService>("PlayService");
		if (GoogleAnalyticsV4.instance == null)
			Obj<GoogleAnalyticsV4>("GoogleAnalyticsV4");
		if (MissionChecker.instance == null)
			Obj<MissionChecker>("MissionChecker");
		return values;
	}

	// PopupManager with PopupObjects: the popup background, the parent of open popups, the waiting sign and the
	// 0/1/2-button popups (their buttons' calls are set by PopupManager when it opens them).
	internal static PopupObjects Popups(GameObject root)
	{
		PopupObjects po = Obj<PopupObjects>("Dialogs", root);
		PopupManager pm = Add<PopupManager>(po.gameObject);
		po.popupBG = Art("PopupBG", po.gameObject, false);
		po.insPopups = Obj<UIPanel>("Popups", root);
		po.waiting = Hidden(Label(root, "Waiting", "waiting..."));
		for (int n = 0; n < 3; n++)
		{
			string b = "Button" + n;
			UIPanel panel = Pop(po, b);
			Set(po, b, panel);
			Set(po, b + "Title", new[] { Label(panel.gameObject, "Title", "") });
			Set(po, b + "Content", new[] { Label(panel.gameObject, "Content", "") });
			if (n == 0)
				continue;
			UIButton ok = Button(panel.gameObject, b + "Ok", pm, "ClosePopup");
			Set(po, b + "Ok", ok);
			Set(po, b + "OkLabel", new[] { Label(ok.gameObject, "OkLabel", "") });
		}
		po.Button2Cancel = Button(po.Button2.gameObject, "Button2Cancel", pm, "ClosePopup");
		po.Button2CancelLabel = new[] { Label(po.Button2Cancel.gameObject, "CancelLabel", "") };
		return po;
	}

	// A popup template (inactive; PopupManager clones it): fades and slides in, shrinks away when closed.
	internal static UIPanel Pop(PopupObjects po, string name)
	{
		UIPanel panel = Popup(name, po.gameObject);
		Add<Popup>(panel.gameObject);
		Tween<TweenAlpha>(panel.gameObject, 0.3f).from = 0f;
		Tween<TweenPosition>(panel.gameObject, 0.3f);
		Tween<TweenScale>(panel.gameObject, 0.2f, play: false).to = Vector3.zero;
		return panel;
	}

	// A popup of buttons calling target's methods, and a close button.
	static UIPanel Menu(PopupObjects po, string name, MonoBehaviour target, params string[] methods)
	{
		UIPanel panel = Pop(po, name);
		foreach (string m in methods)
			Button(panel.gameObject, null, target, m);
		Button(panel.gameObject, null, po.GetComponent<PopupManager>(), "ClosePopup");
		return panel;
	}

	// A mission list (DayMissionObjects or NormalMissionObjects): a grid and the row it copies per mission; a click
	// on a row calls lobby's method with the row.
	static UIPanel Missions<T>(PopupObjects po, string name, Lobby lobby, string method) where T : MonoBehaviour
	{
		UIPanel panel = Menu(po, name, null);
		T list = Add<T>(panel.gameObject);
		UIButton row = Button(panel.gameObject, "Row", lobby, method);
		row.gameObject.SetActive(false);
		UIGrid grid = Obj<UIGrid>("Grid", panel.gameObject);
		grid.arrangement = UIGrid.Arrangement.Vertical;
		Set(list, "grid", grid);
		Set(list, "segment", row.gameObject);
		Set(list, "segmentTitle", Label(row.gameObject, "Title", ""));
		Set(list, "ON", Label(row.gameObject, "ON", "ON").gameObject);
		Set(list, "OFF", Label(row.gameObject, "OFF", "OFF").gameObject);
		return panel;
	}

	// An item toggle of the ready popup: a click flips it (NGUI's toggle); on its start and each change SetToggle
	// sets InGameData's flag to what it shows.
	static UIToggle Item(GameObject parent, string name, TOGGLE type)
	{
		SetToggle set = Add<SetToggle>(Button(parent, name, null, null).gameObject);
		set.toggle = Add<UIToggle>(set.gameObject);
		set.toggleType = type;
		EventDelegate.Set(set.toggle.onChange, set, "ChangeToggle");
		return set.toggle;
	}

	// Sets a script's field named by the scene (fields that differ only by a number or a type in their name).
	static void Set(object script, string field, object value)
	{
		script.GetType().GetField(field).SetValue(script, value);
	}

	static GameObject Hidden(Component c)
	{
		c.gameObject.SetActive(false);
		return c.gameObject;
	}

	// A character of the row: a click selects it in the lobby.
	sealed class CharacterButton : MonoBehaviour
	{
		public int id;

		void Select()
		{
			Lobby.Instance.SelectCharacter(id);
		}
	}
}
