/*
 * The game's wrapper over the sign-in service (UnityEngine.Social): signs in at start, reports the
 * missions' achievements and the four leaderboards (ids in Service), opens their screens, and keeps
 * a copy of the saved game "in the cloud". Social has no cloud storage, so the cloud copy is the
 * saved game's XML under its own PlayerPrefs key, "CloudSave", apart from the local save.
 * One instance lives across scenes (the first one wins).
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;

public class PlayService : MonoBehaviour
{
	public static PlayService instance;

	public bool bLogin;

	const string CloudKey = "CloudSave";

	// By normal mission (MissionChecker.listNormalMission): the seven islands, all characters,
	// levels 5, 10 and 15, 5, 10 and 15 pets, all pets.
	static readonly string[] achievements =
	{
		Service.achievement_S1, Service.achievement_S2, Service.achievement_S3, Service.achievement_S4,
		Service.achievement_S5, Service.achievement_S6, Service.achievement_S7, Service.achievement_AC,
		Service.achievement_L5, Service.achievement_L10, Service.achievement_L15,
		Service.achievement_P5, Service.achievement_P10, Service.achievement_P15, Service.achievement_AP
	};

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

	public void Unlock(int mission)
	{
		Social.ReportProgress(achievements[mission], 100.0, null);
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
		StringWriter writer = new StringWriter();
		new XmlSerializer(typeof(GameData)).Serialize(writer, InGameData.instance.data);
		PlayerPrefs.SetString(CloudKey, writer.ToString());
		Debug.Log("PlayService: game saved to the cloud");
	}

	// Brings back the game the last SaveToCloud stored, and saves it here too.
	public void LoadFromCloud()
	{
		string saved = PlayerPrefs.GetString(CloudKey, "");
		if(!bLogin || saved == "")
		{
			return;
		}
		InGameData.instance.data = (GameData)new XmlSerializer(typeof(GameData)).Deserialize(new StringReader(saved));
		InGameData.instance.SaveData();
		Debug.Log("PlayService: game loaded from the cloud");
	}
}
