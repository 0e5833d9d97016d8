/*
 * Boots the "Logo2" scene, or the lobby for the credits, from a fresh data folder. Results are
 * checked through GamePlayer replies, Show text and Application.loadedLevelName.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The first scene through the player: touch to start routes by the TUTORIAL pref, exit, language; the lobby's credits.
public class LogoTests : IDisposable
{
	public LogoTests() { LobbyPlay.NewData(); }

	public void Dispose() { LobbyPlay.End(); }

	[Theory]
	[InlineData(0, "tutorial")]
	[InlineData(1, "lobby")]
	public void TouchAfterTheLogoFadesToTheTutorialOnAFirstRunElseTheLobby(int tutorial, string scene)
	{
		PlayerPrefs.SetInt("TUTORIAL", tutorial);
		GamePlayer.Boot("Logo2");
		// The start button is not active during the logo; by 2.1 s it takes clicks.
		Assert.Contains("no active object InLobbyButton", GamePlayer.Exec("click InLobbyButton"));
		GamePlayer.Exec("wait 2.1");
		GamePlayer.Exec("click InLobbyButton");
		Assert.Contains("tween: FadeOut", GamePlayer.Show());
		// The fade-out takes about a second before the scene chosen by TUTORIAL loads.
		GamePlayer.Exec("wait 1.1");
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void ExitQuitsThePlayer()
	{
		GamePlayer.Boot("Logo2");
		Assert.Contains("Application.Quit", GamePlayer.Exec("click Exit"));
		Assert.True(GamePlayer.Quit);
	}

	[Theory]
	[InlineData(SystemLanguage.English, "label Title: Swings! Swings!")]
	[InlineData(SystemLanguage.Korean, "label Title: 돌려라 스윙즈!")]
	public void LabelsShowLanguagesStringForTheSystemLanguage(SystemLanguage language, string title)
	{
		// The language is set before the boot, so the labels are filled in that language.
		Settings.Language = language;
		GamePlayer.Boot("Logo2");
		Assert.Contains(title, GamePlayer.Show());
	}

	// Issue 23: the credits' frame animation (the shipped placeholder, 6 frames looping) plays while they are open.
	[Fact]
	public void CreditsSlideAndFadeInOverTheHiddenMenuPlayingTheirAnimationAndCloseByTheirButton()
	{
		GamePlayer.Boot("Lobby");
		GamePlayer.Exec("wait 0.5");
		GamePlayer.Exec("click PopCredits");
		GamePlayer.Exec("wait 0.1");
		UILabel info = Engine.FindNewestActive("CreditsInfo").GetComponent<UILabel>();
		// 0.1 s into opening, the label is part way through its slide in from the left and its
		// fade in.
		Assert.InRange(info.transform.localPosition.x, -1599f, -1f);
		Assert.InRange(info.alpha, 0.01f, 0.99f);
		string open = GamePlayer.Exec("wait 1") + GamePlayer.Show();
		Assert.Equal(0f, info.transform.localPosition.x);
		Assert.Equal(1f, info.alpha);
		Assert.Contains("popup: PopupCredits", open);
		// The animation starts at frame 1 and has reached frame 4 0.06 s later.
		Assert.Contains("animation: CreditsAnimation 1 frame 1\n", open);
		Assert.Contains("CreditsBtn", open);
		Assert.DoesNotContain("ClickPetShop", open);
		GamePlayer.Exec("wait 0.06");
		Assert.Contains("animation: CreditsAnimation 1 frame 4\n", GamePlayer.Show());
		// Rebuilding the animation while the credits are open must not move or fade the label.
		StaticData.instance.PopupCredits.ReMakeAnimation();
		GamePlayer.Exec("wait 1");
		Assert.Equal(0f, info.transform.localPosition.x);
		Assert.Equal(1f, info.alpha);
		GamePlayer.Exec("click CreditsBtn");
		// Once closing has started, a second click on the button is refused.
		Assert.Contains("no active object CreditsBtn", GamePlayer.Exec("click CreditsBtn"));
		GamePlayer.Exec("wait 0.1");
		Assert.InRange(info.alpha, 0.01f, 0.99f);
		string closed = GamePlayer.Exec("wait 0.5") + GamePlayer.Show();
		// 0.6 s after the close the label has faded fully, the popup and animation are gone, and
		// the menu button is back.
		Assert.Equal(0f, info.alpha);
		Assert.DoesNotContain("PopupCredits", closed);
		Assert.DoesNotContain("animation:", closed);
		Assert.Contains("ClickPetShop", closed);
		Assert.DoesNotContain("error", closed.ToLowerInvariant());
	}
}
