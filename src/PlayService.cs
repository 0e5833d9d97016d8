/*
 * The game's wrapper over the sign-in service (UnityEngine.Social): signs in at start, reports the
 * missions' achievements and the four leaderboards (ids in Service), opens their screens, and keeps
 * a copy of the saved game in the service's cloud storage (CloudSave).
 * One instance lives across scenes (the first one wins).
 */
using UnityEngine;

public class PlayService : MonoBehaviour
{
	public static PlayService instance;

	public bool bLogin;

	void Start()
	{
		if(instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		Social.localUser.Authenticate(success => bLogin = success);
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}

	// The normal mission's own achievement (MissionChecker.listNormalMission).
	public void Unlock(int mission)
	{
		Social.ReportProgress(MissionChecker.instance.listNormalMission[mission].gpsID, 100.0, null);
	}

	// Monsters killed, gold earned and seconds played in all, as saved.
	public void UpdateLeaderBoard1()
	{
		Social.ReportScore((long)InGameData.instance.data.totalKill, Service.leaderboard_kill_monster, null);
	}

	public void UpdateLeaderBoard2()
	{
		Social.ReportScore((long)InGameData.instance.data.totalEarnMoney, Service.leaderboard_earn_gold, null);
	}

	public void UpdateLeaderBoard3()
	{
		Social.ReportScore((long)InGameData.instance.data.totalPlayTime, Service.leaderboard_play_long_time, null);
	}

	// The infinity map's score.
	public void UpdateLeaderBoard4(int score)
	{
		Social.ReportScore(score, Service.leaderboard_infinity_map_score, null);
	}

	// Social's leaderboard screen lists every board; the four rank buttons open it.
	public void OpenLeaderBoard1()
	{
		Social.ShowLeaderboardUI();
	}

	public void OpenLeaderBoard2()
	{
		Social.ShowLeaderboardUI();
	}

	public void OpenLeaderBoard3()
	{
		Social.ShowLeaderboardUI();
	}

	public void OpenLeaderBoard4()
	{
		Social.ShowLeaderboardUI();
	}

	public void SaveToCloud()
	{
		if(!bLogin)
		{
			return;
		}
		CloudSave.Save(InGameData.instance.SaveData());
		Debug.Log("PlayService: game saved to the cloud");
	}

	// Brings back the game the last SaveToCloud stored, and saves it here too.
	public void LoadFromCloud()
	{
		string saved = CloudSave.Load();
		if(!bLogin || saved == "")
		{
			return;
		}
		InGameData.instance.LoadData(saved);
		InGameData.instance.SaveData();
		Debug.Log("PlayService: game loaded from the cloud");
	}
}
