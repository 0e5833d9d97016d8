/*
 * Steps through the tutorial scene with Escape key presses through GamePlayer and reads the shown
 * text to check pages, language root and the final scene change.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tutorial scene through the player: pages step by key, the language setting picks the root, the end leaves.
public class TutorialTests : IDisposable
{
	public TutorialTests() { LobbyPlay.NewData(); }

	public void Dispose() { LobbyPlay.End(); }

	[Fact]
	public void KeysStepThroughTheEnglishPagesThenDisappearSetsThePrefAndLoadsTheLobby()
	{
		GamePlayer.Boot("tutorial");
		// Two seconds let the opening animation finish, since keys are ignored until then.
		GamePlayer.Exec("wait 2");
		Assert.Contains("Next tutorial by touching", GamePlayer.Show());
		GamePlayer.Exec("key Escape");
		Assert.Contains("label Start1: Start tutorial", GamePlayer.Show());
		GamePlayer.Exec("key Escape");
		GamePlayer.Exec("key Escape");
		Assert.Contains("label Lobby1: See advertisement.", GamePlayer.Show());
		// The count starts at 3 for the presses already made, and the loop stops at the Disappear
		// tween or at 100.
		int keys = 3;
		while (!GamePlayer.Show().Contains("tween: Disappear") && keys++ < 100)
			GamePlayer.Exec("key Escape");
		// 59 presses reach the Disappear tween.
		Assert.Equal(59, keys);
		Assert.Equal(0, PlayerPrefs.GetInt("TUTORIAL", 0));
		// The TUTORIAL pref is set to 1 and the lobby loaded only after the tween, about 1.1 s
		// later.
		GamePlayer.Exec("wait 1.1");
		Assert.Equal(1, PlayerPrefs.GetInt("TUTORIAL", 0));
		Assert.Equal("lobby", Application.loadedLevelName);
	}

	[Fact]
	public void KeysDoNothingWhileTheTutorialAppears()
	{
		GamePlayer.Boot("tutorial");
		// This key arrives during the opening animation, so the first page never appears.
		GamePlayer.Exec("key Escape");
		GamePlayer.Exec("wait 1");
		Assert.DoesNotContain("Start1", GamePlayer.Show());
	}

	[Fact]
	public void KoreanSettingShowsTheKoreanRoot()
	{
		Settings.Language = SystemLanguage.Korean;
		GamePlayer.Boot("tutorial");
		GamePlayer.Exec("wait 2");
		GamePlayer.Exec("key Escape");
		Assert.Contains("label Start1: 튜토리얼을 시작합니다.", GamePlayer.Show());
		Assert.True(Engine.FindNewestActive("Korean") != null);
		Assert.True(Engine.FindNewestActive("English") == null);
	}
}
