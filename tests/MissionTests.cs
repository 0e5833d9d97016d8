/*
 * Uses its own seeded data folder, online, and empties Social.Scores and Social.Achievements
 * first. The tests can then read exactly what the game reported. The tests boot "Game" or the
 * lobby and press buttons through GamePlayer. They check banked gold, leaderboard scores,
 * achievements and cloud saves. Dispose resets the engine, sets Offline back to false and deletes
 * the folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Issue 6: leaving a stage for the leaderboards, the level and pet missions, and the cloud save through PlayService.
public class MissionTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "mission-tests-" + Guid.NewGuid().ToString("N"));

	public MissionTests()
	{
		Settings.DataDir = dir;
		Settings.Seed = 1;
		Settings.Offline = false;
		Social.Scores.Clear();
		Social.Achievements.Clear();
	}

	public void Dispose()
	{
		Engine.Reset();
		Settings.Offline = false;
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	[Fact]
	public void LeavingAStageReportsTheTotalsAndTheRankButtonsShowThem()
	{
		GamePlayer.Boot("Game");
		Assert.True(PlayService.instance.bLogin);
		// The saved total of 10 plus the run's 7 kills is reported as 17.
		InGameData.instance.data.totalKill = 10;
		InGameData.instance.killMons = 7;
		InGameData.instance.earnGold = 40;
		InGameData.instance.stageClearTime = 12.5f;
		InGameData.instance.infinityMission = true;
		InGameData.instance.highScore = 120;
		GamePlayer.Exec("click IconLobby");
		// Leaving from the icon first asks, with time stopped; Button2Ok confirms.
		Assert.Equal(0f, Time.timeScale);
		GamePlayer.Exec("click Button2Ok");
		// the run's gold is banked
		Assert.Equal(40f, InGameData.instance.data.Gold);
		Assert.Equal(0f, InGameData.instance.earnGold);
		Assert.Equal(17, Social.Scores[Service.leaderboard_kill_monster]);
		Assert.Equal(40, Social.Scores[Service.leaderboard_earn_gold]);
		// The 12.5 s clear time is reported as the whole number 12.
		Assert.Equal(12, Social.Scores[Service.leaderboard_play_long_time]);
		Assert.Equal(120, Social.Scores[Service.leaderboard_infinity_map_score]);

		GamePlayer.Exec("wait 2");
		Assert.Equal("Lobby", Application.loadedLevelName);
		GamePlayer.Exec("click OpenRankSelecter");
		GamePlayer.Exec("wait 1");
		// Logged out, the rank button shows the waiting object instead of the leaderboard.
		PlayService.instance.bLogin = false;
		GamePlayer.Exec("click OpenRank1");
		Assert.DoesNotContain("leaderboards screen", GamePlayer.Exec("wait 0.5"));
		Assert.True(PopupObjects.Instance.waiting.active);
		PlayService.instance.bLogin = true;
		// Once logged in again, the leaderboard opens within 0.1 s showing the reported 17, and
		// the waiting object is hidden.
		Assert.Contains(Service.leaderboard_kill_monster + "=17", GamePlayer.Exec("wait 0.1"));
		Assert.False(PopupObjects.Instance.waiting.active);
		Assert.Contains("achievements screen", GamePlayer.Exec("click OpenAchivement"));
	}

	[Fact]
	public void LevelPetAndCharacterMissionsPayAtTheirThresholds()
	{
		GamePlayer.Boot("Lobby");
		GameData data = InGameData.instance.data;
		MissionChecker missions = MissionChecker.instance;
		float gold = data.Gold;

		missions.unlockLevel(4);
		// Level 4 reaches no level mission.
		Assert.Equal(gold, data.Gold);
		missions.unlockLevel(10);
		// Level 10 pays two rewards, 500 and 1000; mission 10 is still unpaid, and mission 9's
		// achievement is reported.
		Assert.Equal(gold + 500 + 1000, data.Gold);
		Assert.False(data.bMission[10]);
		Assert.True(Social.Achievements.ContainsKey(missions.listNormalMission[9].gpsID));

		gold = data.Gold;
		for (int i = 0; i < 4; i++)
			data.bPetLock[i] = true;
		missions.unlockPet();
		// Owning four pets reaches no pet mission.
		Assert.Equal(gold, data.Gold);
		for (int i = 0; i < 23; i++)
			data.bPetLock[i] = true;
		missions.unlockPet();
		// Owning 23 pets pays four rewards at once: 500 + 1000 + 1500 + 10000 = 13000 gold.
		Assert.Equal(gold + 500 + 1000 + 1500 + 10000, data.Gold);
		Assert.True(Social.Achievements.ContainsKey(missions.listNormalMission[14].gpsID));
	}

	[Fact]
	public void ACloudLoadBringsBackWhatTheSaveStoredAfterARestartToo()
	{
		GamePlayer.Boot("Lobby");
		InGameData.instance.data.Gold = 5000;
		GamePlayer.Exec("click OpenSaveGame");
		InGameData.instance.data.Gold = 1;
		GamePlayer.Exec("click OpenLoadGame");
		Assert.Equal(5000f, InGameData.instance.data.Gold);

		InGameData.instance.data.Gold = 2;
		// A local save of 2 gold, then a reboot, must not overwrite what the cloud holds.
		InGameData.instance.SaveData();
		GamePlayer.Boot("Lobby");
		Assert.Equal(2f, InGameData.instance.data.Gold);
		GamePlayer.Exec("click OpenLoadGame");
		Assert.Equal(5000f, InGameData.instance.data.Gold);
	}

	[Fact]
	public void OfflineTheSaveAndLoadButtonsDoNothing()
	{
		Settings.Offline = true;
		GamePlayer.Boot("Lobby");
		InGameData.instance.data.Gold = 5000;
		GamePlayer.Exec("click OpenSaveGame");
		InGameData.instance.data.Gold = 1;
		GamePlayer.Exec("click OpenLoadGame");
		Assert.Equal(1f, InGameData.instance.data.Gold);
		// Nothing was stored in the cloud while offline.
		Assert.Equal("", CloudSave.Load());
	}
}
