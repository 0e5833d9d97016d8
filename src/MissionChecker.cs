/*
 * Builds the daily and normal mission tables from localized strings, then pays each mission once
 * when gameplay events report progress. Init fills listDayMission with one entry per map and
 * listNormalMission with fifteen entries. Every award path indexes those lists and the save flags
 * in InGameData.instance.data with the same integer. An award sets its flag, opens a one-button
 * popup, adds the reward to Gold and passes the same index to PlayService.instance.Unlock. The
 * stat methods at the end only add to running totals and push leaderboard updates.
 * Language.Instance must be usable before Start runs Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionChecker : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Start; other scripts reach the checker only through this
    /// field.
    /// </summary>
    public static MissionChecker instance;

    /// <summary>
    /// Seven daily missions filled by Init, read by finishStage at the index of the finished map
    /// type.
    /// </summary>
    public List<Mission> listDayMission = new List<Mission>();
    /// <summary>
    /// Fifteen entries after Init: positions 0 to 6 match the map types, 7 is checked by
    /// unlockPlayer, 8 to 10 by unlockLevel and 11 to 14 by unlockPet. Each position is also the
    /// index used in bMission and in PlayService.Unlock.
    /// </summary>
    public List<Mission> listNormalMission = new List<Mission>();

    private void Start()
    {
        // Only the first instance registers, builds the tables and survives scene loads; a later
        // instance leaves instance unchanged and skips all three steps.
        if (instance == null)
        {
            instance = this;

            Init();

            DontDestroyOnLoad(this.gameObject);
        }
    }

    /// <summary>
    /// Both Add methods only append, so clearing first keeps a repeated call from adding a second
    /// copy of every mission.
    /// </summary>
    public void Init()
    {
        listDayMission.Clear();
        listNormalMission.Clear();

        int i = 0;

        // Day mission i takes title string 15+i, description 22+i, reward text 29+i and a reward
        // of 100*(i+1), so i = 0 gives 100 and i = 6 gives 700.
        for (i = 0; i < 7; ++i)
        {
            AddDay(Language.Instance.GetString(15 + i), Language.Instance.GetString(22 + i), Language.Instance.GetString(29 + i), 100 * (i + 1));
        }

        // Rewards for normal missions 0 to 6, one per map in the same order as the day missions.
        int[] normalValue = { 1000, 1000, 2000, 2000, 3000, 3000, 3000 };
        // Arguments are evaluated left to right, so the three string indices use i before
        // normalValue[i++] advances it. The third call, with i = 2, reads strings 17, 38 and 45
        // and a reward of 2000. Titles reuse the day mission title strings 15 to 21.
        i = 0; AddNormal(Language.Instance.GetString(15 + i), Language.Instance.GetString(36 + i), Language.Instance.GetString(43 + i), normalValue[i++], "YOUR_ACHIEVEMENT_ID_01");
        AddNormal(Language.Instance.GetString(15 + i), Language.Instance.GetString(36 + i), Language.Instance.GetString(43 + i), normalValue[i++], "YOUR_ACHIEVEMENT_ID_02");
        AddNormal(Language.Instance.GetString(15 + i), Language.Instance.GetString(36 + i), Language.Instance.GetString(43 + i), normalValue[i++], "YOUR_ACHIEVEMENT_ID_03");
        AddNormal(Language.Instance.GetString(15 + i), Language.Instance.GetString(36 + i), Language.Instance.GetString(43 + i), normalValue[i++], "YOUR_ACHIEVEMENT_ID_04");
        AddNormal(Language.Instance.GetString(15 + i), Language.Instance.GetString(36 + i), Language.Instance.GetString(43 + i), normalValue[i++], "YOUR_ACHIEVEMENT_ID_05");
        AddNormal(Language.Instance.GetString(15 + i), Language.Instance.GetString(36 + i), Language.Instance.GetString(43 + i), normalValue[i++], "YOUR_ACHIEVEMENT_ID_06");
        AddNormal(Language.Instance.GetString(15 + i), Language.Instance.GetString(36 + i), Language.Instance.GetString(43 + i), normalValue[i++], "YOUR_ACHIEVEMENT_ID_07");

        // The second group steps i by 3, so each mission takes three consecutive strings starting
        // at 50, and i / 3 picks the reward by integer division.
        i = 0;

        // Rewards for normal missions 7 to 14 in order; the array has eight entries, one for each
        // of the eight calls below.
        normalValue = new int[]{1000, 500, 1000, 1500,500,1000,1500, 10000};
        // Mission 7 gets strings 50, 51 and 52 and reward normalValue[0] = 1000. The next call,
        // with i = 3, gives mission 8 strings 53 to 55 and normalValue[1] = 500. The last call,
        // with i = 21, gives mission 14 strings 71 to 73 and normalValue[7] = 10000.
        AddNormal(Language.Instance.GetString(50 + i), Language.Instance.GetString(51 + i), Language.Instance.GetString(52 + i), normalValue[i /3], "YOUR_ACHIEVEMENT_ID_08"); i += 3;
        AddNormal(Language.Instance.GetString(50 + i), Language.Instance.GetString(51 + i), Language.Instance.GetString(52 + i), normalValue[i/3], "YOUR_ACHIEVEMENT_ID_09"); i += 3;
        AddNormal(Language.Instance.GetString(50 + i), Language.Instance.GetString(51 + i), Language.Instance.GetString(52 + i), normalValue[i/3], "YOUR_ACHIEVEMENT_ID_10"); i += 3;
        AddNormal(Language.Instance.GetString(50 + i), Language.Instance.GetString(51 + i), Language.Instance.GetString(52 + i), normalValue[i/3], "YOUR_ACHIEVEMENT_ID_11"); i += 3;
        AddNormal(Language.Instance.GetString(50 + i), Language.Instance.GetString(51 + i), Language.Instance.GetString(52 + i), normalValue[i/3], "YOUR_ACHIEVEMENT_ID_12"); i += 3;
        AddNormal(Language.Instance.GetString(50 + i), Language.Instance.GetString(51 + i), Language.Instance.GetString(52 + i), normalValue[i/3], "YOUR_ACHIEVEMENT_ID_13"); i += 3;
        AddNormal(Language.Instance.GetString(50 + i), Language.Instance.GetString(51 + i), Language.Instance.GetString(52 + i), normalValue[i / 3], "YOUR_ACHIEVEMENT_ID_14"); i += 3;
        AddNormal(Language.Instance.GetString(50 + i), Language.Instance.GetString(51 + i), Language.Instance.GetString(52 + i), normalValue[i / 3], "YOUR_ACHIEVEMENT_ID_15");
    }

    /// <summary>
    /// Appends one daily mission. Its position in listDayMission is its only identifier, so the
    /// call order in Init fixes which map it belongs to.
    /// </summary>
    public void AddDay(string title, string expl, string getExpl, float getValue)
    {
        Mission mission = new Mission();

        mission.title = title;
        mission.expl = expl;
        mission.getExpl = getExpl;
        mission.getValue = getValue;

        listDayMission.Add(mission);
    }

    /// <summary>
    /// Works like AddDay but also stores gpsID on the mission; the award code in this class passes
    /// PlayService.Unlock the list position, not this value.
    /// </summary>
    public void AddNormal(string title, string expl, string getExpl, float getValue, string gpsID)
    {
        Mission mission = new Mission();

        mission.title = title;
        mission.expl = expl;
        mission.getExpl = getExpl;
        mission.getValue = getValue;
        mission.gpsID = gpsID;

        listNormalMission.Add(mission);
    }

    public void OnDestroy()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Handles a cleared map. It first unlocks the next map in bStages, then pays that map's daily
    /// and normal missions if their flags are still false. Every case casts the map type to an int
    /// and uses it for bStages, bDayMission, bMission, both lists and Unlock, so MAPTYPE's integer
    /// values must match the order in which Init added the missions. A type with no case does
    /// nothing.
    /// </summary>
    public void finishStage(MAPTYPE type)
    {
        switch (type)
        {
            case MAPTYPE.NORMAL:
                // Clearing NORMAL opens MAPLE, and the chain continues MAPLE to SNOW, SNOW to
                // DESERT, DESERT to CEMETERY, CEMETERY to RED and RED to CURSE. This runs on every
                // clear, not just the first.
                InGameData.instance.data.bStages[(int)MAPTYPE.MAPLE] = true;

                if (!InGameData.instance.data.bDayMission[(int)MAPTYPE.NORMAL])
                {
                    // The flag is set before the popup and the gold, so a later clear of the same
                    // map skips this reward. The daily and normal checks are independent, so a
                    // first clear opens two popups in a row.
                    InGameData.instance.data.bDayMission[(int)MAPTYPE.NORMAL] = true;
                    PopupManager.Instance.Open1Button(listDayMission[(int)MAPTYPE.NORMAL].title, listDayMission[(int)MAPTYPE.NORMAL].getExpl, Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += listDayMission[(int)MAPTYPE.NORMAL].getValue;
                }

                if (!InGameData.instance.data.bMission[(int)MAPTYPE.NORMAL])
                {
                    // Normal mission for this map: besides the popup and the gold, it passes the
                    // same index to PlayService.instance.Unlock.
                    InGameData.instance.data.bMission[(int)MAPTYPE.NORMAL] = true;
                    PopupManager.Instance.Open1Button(listNormalMission[(int)MAPTYPE.NORMAL].title, listNormalMission[(int)MAPTYPE.NORMAL].getExpl, Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += listNormalMission[(int)MAPTYPE.NORMAL].getValue;
                    PlayService.instance.Unlock((int)MAPTYPE.NORMAL);
                }
                break;
            case MAPTYPE.MAPLE:
                InGameData.instance.data.bStages[(int)MAPTYPE.SNOW] = true;

                if (!InGameData.instance.data.bDayMission[(int)MAPTYPE.MAPLE])
                {
                    InGameData.instance.data.bDayMission[(int)MAPTYPE.MAPLE] = true;
                    PopupManager.Instance.Open1Button(listDayMission[(int)MAPTYPE.MAPLE].title, listDayMission[(int)MAPTYPE.MAPLE].getExpl, Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += listDayMission[(int)MAPTYPE.MAPLE].getValue;
                }

                if (!InGameData.instance.data.bMission[(int)MAPTYPE.MAPLE])
                {
                    InGameData.instance.data.bMission[(int)MAPTYPE.MAPLE] = true;
                    PopupManager.Instance.Open1Button(listNormalMission[(int)MAPTYPE.MAPLE].title, listNormalMission[(int)MAPTYPE.MAPLE].getExpl, Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += listNormalMission[(int)MAPTYPE.MAPLE].getValue;
                    PlayService.instance.Unlock((int)MAPTYPE.MAPLE);
                }
                break;
            case MAPTYPE.SNOW:
                InGameData.instance.data.bStages[(int)MAPTYPE.DESERT] = true;

                if (!InGameData.instance.data.bDayMission[(int)MAPTYPE.SNOW])
                {
                    InGameData.instance.data.bDayMission[(int)MAPTYPE.SNOW] = true;
                    PopupManager.Instance.Open1Button(listDayMission[(int)MAPTYPE.SNOW].title, listDayMission[(int)MAPTYPE.SNOW].getExpl, Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += listDayMission[(int)MAPTYPE.SNOW].getValue;
                }

                if (!InGameData.instance.data.bMission[(int)MAPTYPE.SNOW])
                {
                    InGameData.instance.data.bMission[(int)MAPTYPE.SNOW] = true;
                    PopupManager.Instance.Open1Button(listNormalMission[(int)MAPTYPE.SNOW].title, listNormalMission[(int)MAPTYPE.SNOW].getExpl, Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += listNormalMission[(int)MAPTYPE.SNOW].getValue;
                    PlayService.instance.Unlock((int)MAPTYPE.SNOW);
                }
                break;
            case MAPTYPE.DESERT:
                InGameData.instance.data.bStages[(int)MAPTYPE.CEMETERY] = true;

                if (!InGameData.instance.data.bDayMission[(int)MAPTYPE.DESERT])
                {
                    InGameData.instance.data.bDayMission[(int)MAPTYPE.DESERT] = true;
                    PopupManager.Instance.Open1Button(listDayMission[(int)MAPTYPE.DESERT].title, listDayMission[(int)MAPTYPE.DESERT].getExpl, Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += listDayMission[(int)MAPTYPE.DESERT].getValue;
                }

                if (!InGameData.instance.data.bMission[(int)MAPTYPE.DESERT])
                {
                    InGameData.instance.data.bMission[(int)MAPTYPE.DESERT] = true;
                    PopupManager.Instance.Open1Button(listNormalMission[(int)MAPTYPE.DESERT].title, listNormalMission[(int)MAPTYPE.DESERT].getExpl, Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += listNormalMission[(int)MAPTYPE.DESERT].getValue;
                    PlayService.instance.Unlock((int)MAPTYPE.DESERT);
                }
                break;
            case MAPTYPE.CEMETERY:
                InGameData.instance.data.bStages[(int)MAPTYPE.RED] = true;

                if (!InGameData.instance.data.bDayMission[(int)MAPTYPE.CEMETERY])
                {
                    InGameData.instance.data.bDayMission[(int)MAPTYPE.CEMETERY] = true;
                    PopupManager.Instance.Open1Button(listDayMission[(int)MAPTYPE.CEMETERY].title, listDayMission[(int)MAPTYPE.CEMETERY].getExpl, Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += listDayMission[(int)MAPTYPE.CEMETERY].getValue;
                }

                if (!InGameData.instance.data.bMission[(int)MAPTYPE.CEMETERY])
                {
                    InGameData.instance.data.bMission[(int)MAPTYPE.CEMETERY] = true;
                    PopupManager.Instance.Open1Button(listNormalMission[(int)MAPTYPE.CEMETERY].title, listNormalMission[(int)MAPTYPE.CEMETERY].getExpl, Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += listNormalMission[(int)MAPTYPE.CEMETERY].getValue;
                    PlayService.instance.Unlock((int)MAPTYPE.CEMETERY);
                }
                break;
            case MAPTYPE.RED:
                InGameData.instance.data.bStages[(int)MAPTYPE.CURSE] = true;

                if (!InGameData.instance.data.bDayMission[(int)MAPTYPE.RED])
                {
                    InGameData.instance.data.bDayMission[(int)MAPTYPE.RED] = true;
                    PopupManager.Instance.Open1Button(listDayMission[(int)MAPTYPE.RED].title, listDayMission[(int)MAPTYPE.RED].getExpl, Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += listDayMission[(int)MAPTYPE.RED].getValue;
                }

                if (!InGameData.instance.data.bMission[(int)MAPTYPE.RED])
                {
                    InGameData.instance.data.bMission[(int)MAPTYPE.RED] = true;
                    PopupManager.Instance.Open1Button(listNormalMission[(int)MAPTYPE.RED].title, listNormalMission[(int)MAPTYPE.RED].getExpl, Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += listNormalMission[(int)MAPTYPE.RED].getValue;
                    PlayService.instance.Unlock((int)MAPTYPE.RED);
                }
                break;
            // CURSE has no next map, so only the two rewards are checked.
            case MAPTYPE.CURSE:
                if (!InGameData.instance.data.bDayMission[(int)MAPTYPE.CURSE])
                {
                    InGameData.instance.data.bDayMission[(int)MAPTYPE.CURSE] = true;
                    PopupManager.Instance.Open1Button(listDayMission[(int)MAPTYPE.CURSE].title, listDayMission[(int)MAPTYPE.CURSE].getExpl, Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += listDayMission[(int)MAPTYPE.CURSE].getValue;
                }

                if (!InGameData.instance.data.bMission[(int)MAPTYPE.CURSE])
                {
                    InGameData.instance.data.bMission[(int)MAPTYPE.CURSE] = true;
                    PopupManager.Instance.Open1Button(listNormalMission[(int)MAPTYPE.CURSE].title, listNormalMission[(int)MAPTYPE.CURSE].getExpl, Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += listNormalMission[(int)MAPTYPE.CURSE].getValue;
                    PlayService.instance.Unlock((int)MAPTYPE.CURSE);
                }
                break;
        }
    }

    /// <summary>
    /// Checks the three level missions with independent ifs, so a first call with level 15 pays
    /// missions 8, 9 and 10 together, adding 500 + 1000 + 1500 = 3000 gold and opening three
    /// popups. A level below 5 pays nothing, and a mission that is already flagged is never paid
    /// again.
    /// </summary>
    public void unlockLevel(int level)
    {
        if (!InGameData.instance.data.bMission[8] && level >= 5)
        {
            InGameData.instance.data.bMission[8] = true;
            PopupManager.Instance.Open1Button(listNormalMission[8].title, listNormalMission[8].getExpl, Language.Instance.GetString(226));
            InGameData.instance.data.Gold += listNormalMission[8].getValue;
            PlayService.instance.Unlock(8);
        }
        if (!InGameData.instance.data.bMission[9] && level >= 10)
        {
            InGameData.instance.data.bMission[9] = true;
            PopupManager.Instance.Open1Button(listNormalMission[9].title, listNormalMission[9].getExpl, Language.Instance.GetString(226));
            InGameData.instance.data.Gold += listNormalMission[9].getValue;
            PlayService.instance.Unlock(9);
        }
        if (!InGameData.instance.data.bMission[10] && level >= 15)
        {
            InGameData.instance.data.bMission[10] = true;
            PopupManager.Instance.Open1Button(listNormalMission[10].title, listNormalMission[10].getExpl, Language.Instance.GetString(226));
            InGameData.instance.data.Gold += listNormalMission[10].getValue;
            PlayService.instance.Unlock(10);
        }
    }

    /// <summary>
    /// Counts the true entries in bPetLock, then checks the pet-count missions. More than 4 pays
    /// mission 11 (500), more than 9 pays mission 12 (1000) and more than 14 pays mission 13
    /// (1500). Each check is separate, so a count of 15 on a first call pays all three.
    /// </summary>
    public void unlockPet()
    {
        int count = 0;
        for (int i = 0; i < InGameData.instance.data.bPetLock.Length; ++i)
        {
            if (InGameData.instance.data.bPetLock[i])
                count++;
        }

        if (!InGameData.instance.data.bMission[11] && count > 4)
        {
            InGameData.instance.data.bMission[11] = true;
            PopupManager.Instance.Open1Button(listNormalMission[11].title, listNormalMission[11].getExpl, Language.Instance.GetString(226));
            InGameData.instance.data.Gold += listNormalMission[11].getValue;
            PlayService.instance.Unlock(11);
        }
        if (!InGameData.instance.data.bMission[12] && count > 9)
        {
            InGameData.instance.data.bMission[12] = true;
            PopupManager.Instance.Open1Button(listNormalMission[12].title, listNormalMission[12].getExpl, Language.Instance.GetString(226));
            InGameData.instance.data.Gold += listNormalMission[12].getValue;
            PlayService.instance.Unlock(12);
        }
        if (!InGameData.instance.data.bMission[13] && count > 14)
        {
            InGameData.instance.data.bMission[13] = true;
            PopupManager.Instance.Open1Button(listNormalMission[13].title, listNormalMission[13].getExpl, Language.Instance.GetString(226));
            InGameData.instance.data.Gold += listNormalMission[13].getValue;
            PlayService.instance.Unlock(13);
        }
        // Mission 14 (10000) needs count to equal listPetValue.Count - 1 exactly; with 20 entries
        // in listPetValue, it is paid when 19 pets are flagged.
        if (!InGameData.instance.data.bMission[14] && count == PlayerValues.instance.listPetValue.Count - 1)
        {
            InGameData.instance.data.bMission[14] = true;
            PopupManager.Instance.Open1Button(listNormalMission[14].title, listNormalMission[14].getExpl, Language.Instance.GetString(226));
            InGameData.instance.data.Gold += listNormalMission[14].getValue;
            PlayService.instance.Unlock(14);
        }
    }

    /// <summary>
    /// Pays mission 7 (1000 gold) once bLock[0] to bLock[4] are all true, and skips the whole check
    /// after the flag is set. The loop checks all five entries instead of stopping at the first
    /// false one, which gives the same result.
    /// </summary>
    public void unlockPlayer()
    {
        if (!InGameData.instance.data.bMission[7])
        {
            bool allUnlocked = true;
            for (int i = 0; i < 5; ++i)
            {
                if (!InGameData.instance.data.bLock[i])
                {
                    allUnlocked = false;
                }
            }
            if (allUnlocked)
            {
                InGameData.instance.data.bMission[7] = true;
                PopupManager.Instance.Open1Button(listNormalMission[7].title, listNormalMission[7].getExpl, Language.Instance.GetString(226));
                InGameData.instance.data.Gold += listNormalMission[7].getValue;
                PlayService.instance.Unlock(7);
            }
        }
    }

    /// <summary>
    /// Adds number to the stored kill total, then calls the first leaderboard update, which takes
    /// no argument.
    /// </summary>
    public void killMons(int number)
    {
        InGameData.instance.data.totalKill += number;
        PlayService.instance.UpdateLeaderBoard1();
    }

    /// <summary>
    /// Same pattern for money earned, with the second leaderboard update.
    /// </summary>
    public void earnGold(int number)
    {
        InGameData.instance.data.totalEarnMoney += number;
        PlayService.instance.UpdateLeaderBoard2();
    }

    /// <summary>
    /// Same pattern for play time, with the third leaderboard update.
    /// </summary>
    public void playTime(int number)
    {
        InGameData.instance.data.totalPlayTime += number;
        PlayService.instance.UpdateLeaderBoard3();
    }

    /// <summary>
    /// Passes the score straight to the fourth leaderboard update; unlike the three methods above,
    /// it adds nothing to InGameData.
    /// </summary>
    public void infinityMap(int score)
    {
        PlayService.instance.UpdateLeaderBoard4(score);
    }
}
