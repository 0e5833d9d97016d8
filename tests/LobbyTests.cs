/*
 * Plays the lobby through GamePlayer, starting each test from LobbyPlay.NewData's fresh offline
 * folder. Tests set gold or flags on the saved GameData directly and click through popups with
 * LobbyPlay.Click. That helper fails on an inactive button or an error reply and waits 0.3 s after
 * each click. Results are read as labels in GamePlayer.Show text. Several tests boot the lobby a
 * second time to check that what was bought or changed is still there. Dispose resets the engine
 * and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 5: the lobby through the player: gold and day bonus, characters, upgrade shop, stages, missions, back key.
public class LobbyTests : IDisposable
{
	// Offline unless told: the day-bonus popup comes only online.
	public LobbyTests() { LobbyPlay.NewData(); }

	public void Dispose() { LobbyPlay.End(); }

	/// <summary>
	/// Read through the singleton on each use, so it stays current across several boots in one
	/// test.
	/// </summary>
	static GameData Data { get { return InGameData.instance.data; } }

	[Fact]
	public void EntryShowsTheGoldAndGivesTheDayBonusOnceADay()
	{
		Settings.Offline = false;
		GamePlayer.Boot("Lobby");
		LobbyPlay.Wait(1.5f);
		string s = GamePlayer.Show();
		// The bonus popup lists days 1 to 10.
		for (int day = 1; day <= 10; day++)
			Assert.Contains("label DayNumber: " + day + " Day Bonus", s);
		// Starting from no gold, the day 1 bonus pays 100.
		Assert.Contains("label Content: 100You'v got golds!", s);
		Assert.Contains("label Gold: 100", s);
		Data.Gold = 250;
		// The gold label follows a direct change to the data within half a second.
		LobbyPlay.Wait(0.5f);
		Assert.Contains("label Gold: 250", GamePlayer.Show());
		LobbyPlay.Click("Button1Ok", "ClosePopup");
		Assert.DoesNotContain("DayBonus(Clone)", GamePlayer.Show());

		// quit; the next day, linked to Facebook: day 2 with 20 % more and the day missions open again; again the
		// same day: nothing
		Data.lastPlayDate = DateTime.Now.AddDays(-1);
		Data.bDayMission[0] = true;
		GamePlayer.Exec("quit");
		PlayerPrefs.SetInt("FaceBook", 1);
		GamePlayer.Boot("Lobby");
		LobbyPlay.Wait(1.5f);
		Assert.Contains("200You'v got golds!(FaceBook Bonus : 40)", GamePlayer.Show());
		// Day 2 pays 200 plus a 40 bonus, and 250 + 240 = 490.
		Assert.Equal(490f, Data.Gold);
		// A new day clears the day missions.
		Assert.False(Data.bDayMission[0]);
		GamePlayer.Boot("Lobby");
		LobbyPlay.Wait(1.5f);
		Assert.DoesNotContain("Today Bonus", GamePlayer.Show());
		// A third boot on the same day pays nothing; only days 1 and 2 are marked.
		Assert.Equal(new[] { true, true, false }, Data.bDayBonus.Take(3));
	}

	[Fact]
	public void ACharacterIsSelectedAndBoughtForItsGold()
	{
		GamePlayer.Boot("Lobby");
		Data.Gold = 500;
		LobbyPlay.Click("SelectCharacter1");
		string s = GamePlayer.Show();
		Assert.Contains("label PlayerLabel: Pierrot!", s);
		Assert.Contains(" CharacterBuyBtn", s);
		Assert.DoesNotContain(" StartBtn", s);
		LobbyPlay.Click("CharacterBuyBtn", "Button2Ok");
		// At 500 gold the purchase is refused and the character stays locked.
		Assert.Contains("You need more gold to buy this character.", GamePlayer.Show());
		Assert.False(Data.bLock[1]);

		Data.Gold = 1500;
		LobbyPlay.Click("Button1Ok", "CharacterBuyBtn", "Button2Ok");
		Assert.True(Data.bLock[1]);
		// The purchase from 1500 leaves 500, so character 1 costs 1000.
		Assert.Equal(500f, Data.Gold);
		Assert.Contains(" StartBtn", GamePlayer.Show());
		LobbyPlay.Click("OpenExplAlien");
		Assert.Contains("label Title: Alien!", GamePlayer.Show());

		// Booting again shows that the purchase and the gold were stored.
		GamePlayer.Boot("Lobby");
		Assert.True(Data.bLock[1]);
		Assert.Equal(500f, Data.Gold);
	}

	[Fact]
	public void BuyingTheLastCharacterPaysTheAllCharactersMission()
	{
		GamePlayer.Boot("Lobby");
		// Characters 0 to 3 are marked as owned, so buying character 4 completes the set.
		for (int i = 0; i < 4; i++)
			Data.bLock[i] = true;
		Data.Gold = 1000;
		LobbyPlay.Click("SelectCharacter4", "CharacterBuyBtn", "Button2Ok");
		Assert.True(Data.bMission[7]);
		// The gold left equals mission 7's reward alone, so character 4 cost exactly the 1000
		// held.
		Assert.Equal(MissionChecker.instance.listNormalMission[7].getValue, Data.Gold);
		Assert.Contains("label Title: Collect All Character", GamePlayer.Show());
	}

	[Fact]
	public void AnUpgradeCostsItsLevelsPriceUpToTheLevelLimit()
	{
		GamePlayer.Boot("Lobby");
		Data.Gold = 250;
		LobbyPlay.Click("SelectCharacter0", "UpgradeBtn");
		Assert.Contains("label LvHP: Lv 0", GamePlayer.Show());
		LobbyPlay.Click("PreHPUP");
		Assert.Contains("Grow up this skill Lv 1 / You need (100) gold", GamePlayer.Show());
		LobbyPlay.Click("Button2Ok");
		string s = GamePlayer.Show();
		Assert.Contains("label LvHP: Lv 1", s);
		// One level of ten shows as 0.1 on the bar.
		Assert.Contains("bar progressHP: 0.1", s);
		Assert.Contains("label UpgradeGold: Gold : 150", s);

		LobbyPlay.Click("PreHPUP");
		// Level 2 costs 200, more than the 150 left, so nothing changes.
		Assert.Contains("This skill need(200)Golds", GamePlayer.Show());
		Assert.Equal(1f, Data.HP[0]);

		// Jumps straight to the limit in memory to reach the refusal message.
		Data.HP[0] = PlayerValues.instance.LevelLimit;
		LobbyPlay.Click("Button1Ok", "PreHPUP");
		Assert.Contains("You can't increse above Lv 10 of this skill", GamePlayer.Show());

		// The limit written into memory was never stored, so the boot reads back level 1 and the
		// 150 gold that the purchase left.
		GamePlayer.Boot("Lobby");
		Assert.Equal(1f, Data.HP[0]);
		Assert.Equal(150f, Data.Gold);
	}

	[Fact]
	public void AStageIsReadiedItsItemsChargedAndTheGameRequested()
	{
		GamePlayer.Boot("Lobby");
		LobbyPlay.Click("SelectCharacter0", "StartBtn");
		string s = GamePlayer.Show();
		Assert.DoesNotContain("label Lock1:", s);
		// Stage 1 is open from the start; stage 2 still shows as locked and refuses clicks.
		Assert.Contains("label Lock2: locked", s);
		Assert.Contains("does not take clicks", GamePlayer.Exec("click Open2Stage"));
		LobbyPlay.Click("Open8Stage");
		Assert.True(InGameData.instance.infinityMission);
		// Stage 8 turns on infinity mode and the 1.15 default speed.
		Assert.Equal(1.15f, InGameData.defaultSpeed);
		LobbyPlay.Click("ReadyItem", "Open1Stage");
		Assert.Contains("There are many animals at island of wildness.", GamePlayer.Show());
		Assert.False(InGameData.instance.infinityMission);
		// These two picks are dropped when the popup is reopened.
		LobbyPlay.Click("ReadyStageItemPower", "ReadyStageItemAtomic");
		// a reopened popup shows no item on, and charges for none
		LobbyPlay.Click("ReadyItem", "Open1Stage");
		Assert.False(InGameData.instance.powerUP || InGameData.instance.chargeUP);
		LobbyPlay.Click("ReadyStageItemPower", "ReadyStageItemRecovery");
		Assert.True(InGameData.instance.powerUP && InGameData.instance.recoveryUP && !InGameData.instance.chargeUP);

		Data.Gold = 150;
		LobbyPlay.Click("OnFadeOut");
		Assert.Contains("You need more golds", GamePlayer.Show());
		// Power and Recovery together need more than 150, and the refused start takes nothing.
		Assert.Equal(150f, Data.Gold);
		Data.Gold = 250;
		LobbyPlay.Click("Button1Ok", "OnFadeOut");
		// 250 − 50 shows the two items cost 200 in all.
		Assert.Equal(50f, Data.Gold);
		LobbyPlay.Wait(1f);
		Assert.Equal("NewGame", Application.loadedLevelName);
	}

	[Fact]
	public void MissionListsShowEachMissionOnOrOff()
	{
		GamePlayer.Boot("Lobby");
		Data.bDayMission[2] = true;
		Data.bMission[8] = true;
		LobbyPlay.Click("OpenMissionSeleter", "OpenDayMission");
		string s = GamePlayer.Show();
		Assert.Equal(1, LobbyPlay.Count(s, "label ON: ON"));
		// The day list has seven missions: one on and six off.
		Assert.Equal(6, LobbyPlay.Count(s, "label OFF: OFF"));
		LobbyPlay.Click("2");
		// Clicking entry "2" shows that mission's text, with its line breaks shown as " / ".
		Assert.Contains(MissionChecker.instance.listDayMission[2].expl.Replace("\n", " / "), GamePlayer.Show());

		LobbyPlay.Click("Button1Ok", "ClosePopup", "OpenMissionSeleter", "OpenNormalMission");
		s = GamePlayer.Show();
		Assert.Equal(1, LobbyPlay.Count(s, "label ON: ON"));
		// The normal list has fifteen missions: one on and fourteen off.
		Assert.Equal(14, LobbyPlay.Count(s, "label OFF: OFF"));
	}

	[Fact]
	public void BackKeyClosesTheTopPopupElseAsksToExit()
	{
		GamePlayer.Boot("Lobby");
		Assert.Contains("OpenURL https://play.google.com", GamePlayer.Exec("click MoreGames"));
		LobbyPlay.Click("OpenShop");
		// The first Escape closes only the top popup, the shop.
		LobbyPlay.Key();
		Assert.DoesNotContain("Shop(Clone)", GamePlayer.Show());
		LobbyPlay.Key();
		Assert.Contains("Are you sure to leave this game?", GamePlayer.Show());
		LobbyPlay.Click("Button2Ok");
		// Confirming the exit question quits the player.
		Assert.True(GamePlayer.Quit);
	}
}
