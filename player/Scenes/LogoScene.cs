// The "Logo2" scene (the first one): the logo fades in, then UIEvent.EnableTouch shows the touch button; its click
// (LogoTouch) starts the FadeOut whose end calls GoLobby (tutorial on a first run, else the lobby). Exit quits.
// Example sends the install, level-up and buyer packets through SocketManager at start.
// Credits: UIEvent's credits popup for the scene with the character line-up (the lobby, see Credits).
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

public static class LogoScene
{
	public static void Build()
	{
		GameObject ui = Obj("UI Root");
		Add<Language>(Obj("Language"));
		UIEvent ev = Obj<UIEvent>("UIEvent", ui);
		StaticData2 data = Obj<StaticData2>("StaticData2", ui);
		Text(ui, "Title", 304);
		Text(ui, "Tagline", 300);
		TweenAlpha logo = Tween<TweenAlpha>(Art("Logo", ui), 2f, ev, "EnableTouch");
		logo.from = 0f;
		data.InLobbyButton = Button(ui, "InLobbyButton", ev, "LogoTouch").gameObject;
		data.InLobbyButton.SetActive(false);
		data.FadeOut = Art("FadeOut", ui, false);
		Tween<TweenColor>(data.FadeOut, 1f, ev, "GoLobby").from = new Color(0f, 0f, 0f, 0f);
		Text(Button(ui, null, ev, "Exit").gameObject, "ExitLabel", 244);
		SocketManager socket = Obj<SocketManager>("SocketManager");
		socket.host = Settings.ServerHost;
		socket.port = Settings.ServerPort;
		Obj<Example>("Example");
	}

	// UIEvent's credits, for a scene whose Lobby lets PlayerSelecter.Reset select the saved character again:
	// a PopCredits button (joined to lobbyButtons) opens PopupCredits (an AnimationMaker popup whose elements slide
	// and fade in: a text, the GoTutorlal button and a frame animation, the placeholder Resources/ani's animation 1,
	// drawn through GraphicManagerFront/Back, which the lobby holds); its CreditsBtn, shown a second later, closes it.
	// players: the character line-up objects.
	// Also StaticData.FadeOut, which UIEvent.InGame plays before loading "Game". Returns the UIEvent.
	public static UIEvent Credits(GameObject ui, List<GameObject> lobbyButtons, List<GameObject> players)
	{
		UIEvent ev = Obj<UIEvent>("UIEvent", ui);
		StaticData data = Obj<StaticData>("StaticData", ui);
		Obj<PlayerSelecter>("PlayerSelecter", ui).listPlayers = players;
		lobbyButtons.Add(Button(ui, null, ev, "PopCredits").gameObject);
		data.lobbyButtons = lobbyButtons;
		data.PopupCredits = Obj<AnimationMaker>("PopupCredits", ui, false);
		data.PopupCredits.AutoMaker = true;
		data.PopupCredits.AlphaFade = true;
		data.PopupCredits.AppearFlowType = AnimationFlow.LEFT_RIGHT;
		data.PopupCredits.MovementScale = 1f;
		GameObject popup = data.PopupCredits.gameObject;
		Text(popup, "CreditsInfo", 317);
		UIAniplayerR ani = Add<UIAniplayerR>(Art("CreditsAnimation", popup));
		ani.aniPath = "ani";
		ani.Basic = 1;
		ani.drawFront = true;
		Add<UIStateR>(ani.gameObject);
		Label(Button(popup, null, ev, "GoTutorlal").gameObject, "TutorialLabel", "Tutorial");
		data.CreditsBtn = Button(popup, "CreditsBtn", ev, "CloseCredits").gameObject;
		data.CreditsBtn.SetActive(false);
		data.FadeOut = Art("FadeOut", ui, false);
		Tween<TweenColor>(data.FadeOut, 1f).from = new Color(0f, 0f, 0f, 0f);
		return ev;
	}
}
