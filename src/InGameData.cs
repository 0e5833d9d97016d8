/*
 * The saved game (data) and this run's counters. One instance lives across scenes (made by the
 * scene that finds none, LobbyScene.Globals in the player; a later copy removes itself). It is set
 * in Awake because other scripts read it in their Start. The game is kept as XML under the
 * PlayerPrefs key "GameData", so it survives a restart, and is saved when the app goes to the
 * background or quits; a new game has every array at the size its users index it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;

public class InGameData : MonoBehaviour
{
	public static InGameData instance;

	// Time.timeScale to go back to after a pause, and the stage's normal speed.
	public static float resumeSpeed = 1f;
	public static float defaultSpeed = 1f;

	public GameData data;

	// This stage's gold, kills, score and seconds.
	public float earnGold;
	public int killMons;
	public int highScore;
	public float stageClearTime;

	public bool infinityMission;

	// The ready popup's items: power, recovery and atomic charge up.
	public bool powerUP;
	public bool recoveryUP;
	public bool chargeUP;

	// The day-bonus popup was shown in this run.
	public bool first;

	const string SaveKey = "GameData";
	const int PetCount = 24;
	const int MissionCount = 15;
	static readonly int[] DayBonusValues = { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };

	void Awake()
	{
		if(instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		LoadData(PlayerPrefs.GetString(SaveKey, ""));
	}

	// A saved game's text, as SaveData gives it; "" is a new game.
	public void LoadData(string saved)
	{
		if(saved == "")
		{
			data = NewData();
		}
		else
		{
			data = (GameData)new XmlSerializer(typeof(GameData)).Deserialize(new StringReader(saved));
		}
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}

	// Saves the game and gives the text saved.
	public string SaveData()
	{
		StringWriter writer = new StringWriter();
		new XmlSerializer(typeof(GameData)).Serialize(writer, data);
		string saved = writer.ToString();
		PlayerPrefs.SetString(SaveKey, saved);
		return saved;
	}

	void OnApplicationPause(bool paused)
	{
		if(paused)
		{
			SaveData();
		}
	}

	void OnApplicationQuit()
	{
		SaveData();
	}

	// A new day: remember it, and the day missions can be won again.
	public void SyncDateTime()
	{
		data.lastPlayDate = DateTime.Now;
		for(int i = 0; i < data.bDayMission.Length; i++)
		{
			data.bDayMission[i] = false;
		}
	}

	// Takes today's bonus: the first of the ten days not yet taken; after the tenth a new round starts.
	public int GetBonusDay()
	{
		int day = Array.IndexOf(data.bDayBonus, false);
		if(day < 0)
		{
			for(int i = 0; i < data.bDayBonus.Length; i++)
			{
				data.bDayBonus[i] = false;
			}
			day = 0;
		}
		data.bDayBonus[day] = true;
		return day;
	}

	// The first character, pet and stage are open; the per-character upgrade levels are indexed
	// by (int)PlayerControl.Type, the stages and day missions by stage, the missions as MissionChecker does.
	GameData NewData()
	{
		int characters = Enum.GetValues(typeof(PlayerControl.Type)).Length;
		GameData d = new GameData();
		d.bLock = new bool[characters];
		d.bLock[0] = true;
		d.HP = new float[characters];
		d.Recovery = new float[characters];
		d.Shield = new float[characters];
		d.Speed = new float[characters];
		d.Atomic = new float[characters];
		d.Attack = new float[characters];
		d.Critical = new float[characters];
		d.Balance = new float[characters];
		d.BallSpeed = new float[characters];

		d.bPetLock = new bool[PetCount];
		d.bPetLock[0] = true;

		d.lastPlayDate = DateTime.MinValue;
		d.bDayBonus = new bool[DayBonusValues.Length];
		d.DayBonusValue = (int[])DayBonusValues.Clone();

		d.bStages = new bool[(int)MAPTYPE.TOTAL];
		d.bStages[0] = true;	// the stage select's first island
		d.bDayMission = new bool[(int)MAPTYPE.TOTAL];
		d.bMission = new bool[MissionCount];
		return d;
	}
}
