/*
 * Runs a stack of modal popups for the lobby, pets and in-game scenes. Most Open methods show the
 * shared background, set a template's depth from the stack size, clone the template under
 * insPopups, rewind its alpha and position tweens and push the clone onto listPopups. Close
 * methods take entries from the end of that list: they destroy a popup at once when it has no
 * TweenScale, or hand it to a coroutine that waits for that tween. Pausing popups save
 * Time.timeScale into InGameData.resumeSpeed and set it to 0, and the close paths restore it, most
 * of them only once the stack is empty. disableBack blocks the Escape handler in Update, which
 * picks a close method for the loaded scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Other code reaches the single scene object through the static Instance. Most of the popup
/// templates it clones come from PopupObjects.Instance.
/// </summary>
public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Start sets this only while it is still null, so the first instance to start keeps it, and
    /// OnDestroy clears it. Update and several dialogs call through it rather than through this.
    /// </summary>
    public static PopupManager Instance;


    //Popups
    public List<GameObject> listPopups = new List<GameObject>();
    /// <summary>
    /// OpenUpgrade sets this to the clone's UpgradeObjects and CloseUpgrade clears it. CloseUpgrade
    /// closes that popup instead of the top one.
    /// </summary>
    public UpgradeObjects upgradePopupData;
    /// <summary>
    /// Overwritten with the StageSelect component of the newest info, level-up, fail, clear or
    /// stage-select clone. It is null when that clone has no such component.
    /// </summary>
    public StageSelect stageSelect;
    /// <summary>
    /// When true, Update ignores Escape and OpenPause does nothing. ReadyLevelUP, OpenGameFail and
    /// OpenGameClear set it, and CloseLevelUP, CloseAllPopup and ClosePopup clear it.
    /// </summary>
    public bool disableBack = false;

    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    void OnDestroy()
    {
        Instance = null;
    }
    /// <summary>
    /// Closes the level-up choice. It hides the background at once, takes the top popup off the
    /// stack and restores the saved time scale without waiting for the close animation. It then
    /// refreshes the skill buttons through LevelUPManager and lets Escape work again.
    /// </summary>
    public void CloseLevelUP()
    {
        SetClosePopupBG();

        if (listPopups.Count > 0)
        {
            // OpenLevelUP closes everything before pushing its popup, so the top entry is normally
            // that popup.
            GameObject obj = listPopups[listPopups.Count -1];
            TweenScale scl = obj.GetComponent<TweenScale>();
            // Without a scale tween the popup goes now. Otherwise postClosePopup removes and
            // destroys it once the tween has run.
            if (scl == null)
            {
                listPopups.Remove(obj);
                Destroy(obj);
            }
            else
                StartCoroutine(postClosePopup(scl));
        }

        // Restored right away here. postClosePopup restores it again later, when the list empties.
        Time.timeScale = InGameData.resumeSpeed;

        LevelUPManager.instance.RenewSKillButton();

        disableBack = false;
    }


    /// <summary>
    /// Prepares a freshly cloned level-up popup. It draws three different indices from one of the
    /// data's two arrays and destroys every other entry in both arrays, so only the three chosen
    /// entries remain, then lays out the grid. The chosen array needs at least three entries, or
    /// the loop below never ends.
    /// </summary>
    public void ReadyLevelUP(GameObject obj)
    {

        LevelUPObjects data = obj.gameObject.GetComponent<LevelUPObjects>();
        int count = 0;
        // -1 marks an empty slot. Random.Range(0, n) with ints returns 0 to n-1, so a draw never
        // equals -1 and an empty slot is never mistaken for a duplicate.
        int[] skill = new int[3] { -1, -1, -1 };
        while (count < 3)
        {
            bool bDup = false;
            int randValue = 0;
            // Every fifth level offers the Skill array and all other levels the Basic array.
            // BasicLevel 10 gives 10 % 5 == 0 and picks Skill, and 7 picks Basic. Level 0 is
            // excluded, so it picks Basic too.
            if (PlayerControl.instance.BasicLevel % 5 == 0 && PlayerControl.instance.BasicLevel != 0)
            {
                // upgrde
                randValue = UnityEngine.Random.Range(0, data.Skill.Length);
                // A drawn index that is already stored leaves count unchanged, so the loop draws
                // again until three distinct indices are stored.
                for (int i = 0; i < 3; ++i)
                    if (skill[i] == randValue)
                        bDup = true;

                if (!bDup)
                {
                    skill[count] = randValue;
                    count++;
                }
            }

            else
            {
                // General
                randValue = UnityEngine.Random.Range(0, data.Basic.Length);
                for (int i = 0; i < 3; ++i)
                    if (skill[i] == randValue)
                        bDup = true;
                if (!bDup)
                {
                    skill[count] = randValue;
                    count++;
                }
            }
        }

        // The same test as in the loop chooses which array keeps its three picks. The other array
        // is emptied completely.
        if (PlayerControl.instance.BasicLevel % 5 == 0 && PlayerControl.instance.BasicLevel != 0)
        {
            for (int i = 0; i < data.Skill.Length; i++)
            {
                if (skill[0] == i || skill[1] == i || skill[2] == i)
                    continue;
                // DestroyImmediate removes the object now rather than at the end of the frame, so
                // the removal happens before Reposition runs on the grid below.
                DestroyImmediate(data.Skill[i]);
            }
            for (int i = 0; i < data.Basic.Length; i++)
            {
                DestroyImmediate(data.Basic[i]);
            }
        }
        else
        {
            for (int i = 0; i < data.Basic.Length; i++)
            {
                if (skill[0] == i || skill[1] == i || skill[2] == i)
                    continue;
                DestroyImmediate(data.Basic[i]);
            }
            for (int i = 0; i < data.Skill.Length; i++)
            {
                DestroyImmediate(data.Skill[i]);
            }
        }
        // Runs after all the destruction, so only the three kept entries are laid out.
        data.Grid.Reposition();
        // Blocks Escape and OpenPause while the choice is open. CloseLevelUP clears it.
        disableBack = true;
    }


    /// <summary>
    /// Builds the stats text into PopupObjects.Instance.InfomationLabel, and OpenInfo calls it
    /// before cloning the info template. Parts without a trailing newline share a line with the
    /// next part. Max HP and recovery form one line, and max damage, balance and critical rate form
    /// another. The eight skill levels have no newline at all, so they run together after a blank
    /// line.
    /// </summary>
    public void ReadyInfomation()
    {
        string str1 = Language.Instance.GetString(249) + PlayerControl.instance.MaxHP;
        // The buff flags change only the shown value. An HPRecover of 2 with recoveryUP displays
        // as 2.4, and the player's field is not modified.
        float tempRecover = PlayerControl.instance.HPRecover;
        // buff
        if (InGameData.instance.recoveryUP)
            tempRecover *= 1.2f;

        string str2 = Language.Instance.GetString(250) + tempRecover + " / Sec\n";

        float tempEP = PlayerControl.instance.EPCharge;
        // buff
        if (InGameData.instance.chargeUP)
            tempEP *= 1.2f;
        string str3 = Language.Instance.GetString(251) + tempEP + " / Sec\n";

        string str4 = Language.Instance.GetString(252) + PlayerControl.instance.Weapon.GetMaxDamage();
        // Ratios are shown as percentages: an fBalance of 0.5 becomes 50%.
        string str5 = Language.Instance.GetString(253) + (PlayerControl.instance.Weapon.fBalance * 100f) + "%";
        string str6 = Language.Instance.GetString(254) + (PlayerControl.instance.Weapon.GetMaxCriticalRate() * 100f) + "%\n";
        string str7 = Language.Instance.GetString(255) + PlayerControl.instance.Weapon.GetMinDamage() + "~" + PlayerControl.instance.Weapon.GetMaxDamage() + "\n";
        string str8 = Language.Instance.GetString(256) + PlayerControl.instance.speed;
        string str9 = Language.Instance.GetString(257) + (PlayerControl.instance.Weapon.speed) + "\n\n";

        // A level of 0 gets text 259 appended after the number. The same rule repeats for each of
        // the eight skills below.
        string str10 = Language.Instance.GetString(258) + PlayerControl.instance.AtomicLevel;
        if (PlayerControl.instance.AtomicLevel == 0)
            str10 += Language.Instance.GetString(259);
        string str11 = Language.Instance.GetString(260) + PlayerControl.instance.BoomerangLevel;
        if (PlayerControl.instance.BoomerangLevel == 0)
            str11 += Language.Instance.GetString(259);
        string str12 = Language.Instance.GetString(261) + PlayerControl.instance.ShieldLevel;
        if (PlayerControl.instance.ShieldLevel == 0)
            str12 += Language.Instance.GetString(259);
        string str13 = Language.Instance.GetString(262) + PlayerControl.instance.HealingLevel;
        if (PlayerControl.instance.HealingLevel == 0)
            str13 += Language.Instance.GetString(259);
        string str14 = Language.Instance.GetString(263) + PlayerControl.instance.BigLevel;
        if (PlayerControl.instance.BigLevel == 0)
            str14 += Language.Instance.GetString(259);
        string str15 = Language.Instance.GetString(264) + PlayerControl.instance.AAttackLevel;
        if (PlayerControl.instance.AAttackLevel == 0)
            str15 += Language.Instance.GetString(259);
        string str16 = Language.Instance.GetString(265) + PlayerControl.instance.TimeSlowLevel;
        if (PlayerControl.instance.TimeSlowLevel == 0)
            str16 += Language.Instance.GetString(259);
        string str17 = Language.Instance.GetString(266) + PlayerControl.instance.SlowLevel;
        if (PlayerControl.instance.SlowLevel == 0)
            str17 += Language.Instance.GetString(259);

        // Joins all seventeen parts into one label text.
        PopupObjects.Instance.InfomationLabel.text = str1 + str2 + str3 + str4 + str5 + str6 + str7 + str8 + str9 + str10 + str11 + str12 + str13 + str14 + str15 + str16 + str17;
    }

    /// <summary>
    /// Opens the pause popup unless disableBack is set, closing any other popups first.
    /// </summary>
    public void OpenPause()
    {
        if (!disableBack)
        {
            // CloseAllPopup sets timeScale back to resumeSpeed before the current value is saved
            // below. The value saved is therefore the one that call restored.
            CloseAllPopup();

            InGameData.resumeSpeed = Time.timeScale;
            // A time scale of 0 stops scaled time, including coroutines that wait with
            // WaitForSeconds, until a close restores resumeSpeed.
            Time.timeScale = 0;


            SetOpenPopupBG();

            // The depth comes from the current stack size: with two popups listed, the new one
            // gets 4. Popups still running their close tween are counted, so this need not be 0
            // after CloseAllPopup.
            PopupObjects.Instance.paused.depth = listPopups.Count * 2;

            // The depth is set on the template first, so the clone made here starts with it.
            GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.paused.gameObject));
            // Parented under insPopups with local position zero and scale one, so the popup sits
            // at the parent's origin at full size whatever the template's own transform holds.
            newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
            newPopup.transform.localPosition = Vector3.zero;
            newPopup.transform.localScale = Vector3.one;
            newPopup.active = true;



            // Both tweens must exist on the template, or the lines below throw. They are enabled
            // and rewound so that each clone plays its opening animation from the start.
            TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
            TweenPosition position = newPopup.GetComponent<TweenPosition>();
            alpha.enabled = true;
            position.enabled = true;
            alpha.ResetToBeginning();
            position.ResetToBeginning();
            // Pushed last, so the new popup is the next one that ClosePopup and the back key act
            // on.
            listPopups.Add(newPopup);
        }
    }
	/// <summary>
	/// Shows the ChronicArt popup over whatever is open, with the usual clone-and-push steps and no
	/// change to the time scale.
	/// </summary>
	public void OpenChronicArt()
	{
		SetOpenPopupBG();
		
		PopupObjects.Instance.ChronicArt.depth = listPopups.Count*2;
		
		GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.ChronicArt.gameObject));
		newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
		newPopup.transform.localPosition = Vector3.zero;
		newPopup.transform.localScale = Vector3.one;
		newPopup.active = true;
		
		TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
		TweenPosition position = newPopup.GetComponent<TweenPosition>();
		alpha.enabled = true;
		position.enabled = true;
		alpha.ResetToBeginning();
		position.ResetToBeginning();
		listPopups.Add(newPopup);
	}
	public void OpenShop()
	{
		SetOpenPopupBG ();

		PopupObjects.Instance.Shop.depth = listPopups.Count*2;

		GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.Shop.gameObject));
		newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
		newPopup.transform.localPosition = Vector3.zero;
		newPopup.transform.localScale = Vector3.one;
		newPopup.active = true;

		TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
		TweenPosition position = newPopup.GetComponent<TweenPosition>();
		alpha.enabled = true;
		position.enabled = true;
		alpha.ResetToBeginning();
		position.ResetToBeginning();
		listPopups.Add(newPopup);

        // After the usual clone-and-push steps for the shop, passes the goldshop_screen key to the
        // plugin's showPopUp call.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.showPopUp("goldshop_screen");
	}
    /// <summary>
    /// Opens the social popup. A stored FaceBook preference of 1 starts FBManager and opens the
    /// popup straight away. Any other value, including the default 0, first asks through a
    /// two-button dialog and starts a coroutine that opens the popup once a login is seen.
    /// </summary>
    public void OpenSocialsService()
    {
        int bFaceBook = PlayerPrefs.GetInt("FaceBook", 0);

        if (bFaceBook == 1)
        {
            FBManager.instance.gameObject.active = true;
            FBManager.instance.Init();
            SetOpenPopupBG();


            PopupObjects.Instance.SocialsService.depth = listPopups.Count * 2;

            GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.SocialsService.gameObject));
            newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
            newPopup.transform.localPosition = Vector3.zero;
            newPopup.transform.localScale = Vector3.one;
            newPopup.active = true;


            TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
            TweenPosition position = newPopup.GetComponent<TweenPosition>();
            alpha.enabled = true;
            position.enabled = true;
            alpha.ResetToBeginning();
            position.ResetToBeginning();
            listPopups.Add(newPopup);
        }
        else
        {
            // The OK button calls SetFacebook on this object by method name, so renaming that
            // method breaks the dialog. Cancel closes only this dialog.
            Open2Button(this, Language.Instance.GetString(224), Language.Instance.GetString(297), Language.Instance.GetString(226), Language.Instance.GetString(227), "SetFacebook", CloseType.Self);
            // Started at once, whichever button is pressed. It polls every frame with no time
            // limit.
            StartCoroutine(waitOpenSocialPopup());

        }
    }
    /// <summary>
    /// Polls once per frame until FBManager is active and reports a login. It then opens the social
    /// popup the same way as the direct path, hides the waiting indicator that SetFacebook showed,
    /// and ends.
    /// </summary>
    IEnumerator waitOpenSocialPopup()
    {
        while (true)
        {
            if (FBManager.instance.gameObject.active == true && FBManager.instance.bGetLogin == true)
            {
                SetOpenPopupBG();


                PopupObjects.Instance.SocialsService.depth = listPopups.Count * 2;

                GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.SocialsService.gameObject));
                newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
                newPopup.transform.localPosition = Vector3.zero;
                newPopup.transform.localScale = Vector3.one;
                newPopup.active = true;


                TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
                TweenPosition position = newPopup.GetComponent<TweenPosition>();
                alpha.enabled = true;
                position.enabled = true;
                alpha.ResetToBeginning();
                position.ResetToBeginning();
                listPopups.Add(newPopup);
                PopupObjects.Instance.waiting.active = false; 

                break;
            }
            
            yield return null;
        }
    }
    /// <summary>
    /// Handles OK on the Facebook prompt. It closes every popup, including the prompt, shows the
    /// waiting indicator and starts FBManager. waitOpenSocialPopup takes over once bGetLogin is
    /// set.
    /// </summary>
    public void SetFacebook()
    {
        CloseAllPopup();
        
        PopupObjects.Instance.waiting.active = true;
        FBManager.instance.gameObject.active = true;
        FBManager.instance.Init();
    }
    /// <summary>
    /// Fills a day-bonus popup with ten day boxes in two rows of five and marks the days already
    /// claimed. If CheckDayBonus found a bonus for today, it starts the award for today's box.
    /// DayBonusValue and bDayBonus are read at indices 0 to 9, so both need ten entries.
    /// </summary>
    void ReadyDayBonus(GameObject root)
    {
        // 오늘 보너스가 있는지 체크
        int curDayBonusValue = CheckDayBonus();
        // total is the flat index from 0 to 9 that both data arrays share. Row i and column j give
        // total = i * 5 + (j - 1).
        int total = 0;

        // 보너스 항목들 일단 다 뿌린다.
        for (int i = 0; i < 2; i++)
            for (int j = 1; j < 6; j++)
            {
                GameObject segment = (GameObject)Instantiate(PopupObjects.Instance.DayBonusBox.gameObject);

                Days sc = segment.GetComponent<Days>();
                // j runs from 1 to 5, so the labels read 1 to 5 on the first row and 6 to 10 on
                // the second.
                sc.DayNumber.text =  (j + i * 5) + " Day Bonus";
                sc.Bonus.text = InGameData.instance.data.DayBonusValue[total].ToString();

                // Claimed days show Success and hide SuccessNew. Unclaimed days keep whatever the
                // template set.
                if(InGameData.instance.data.bDayBonus[total] == true)   
                {
                    sc.Success.active = true;
                    sc.SuccessNew.active = false;
                }

                segment.transform.parent = root.transform;
                segment.transform.localScale = Vector3.one;
                // Columns are 160 apart, from x = -320 to x = 320, and the rows sit at y = 130 and
                // y = -20. For example, i = 1 and j = 3 give (0, -20).
                segment.transform.localPosition = new Vector3(-320 + 160 * (j -1), 130 - 150 * i, 0.0f);
                // Clones start inactive because OpenDayBonus deactivates the box template first.
                // Each box is therefore shown only after its text and position are set.
                segment.active = true;

                // CheckDayBonus returns -1 when no new day has begun. That never equals total, so
                // no box is highlighted and nothing is awarded.
                if (total == curDayBonusValue)
                {
                    sc.SuccessNew.active = true;
                    // The coroutine runs up to its first yield here and continues next frame. By
                    // then OpenDayBonus has pushed the popup, so the award notice gets a higher
                    // depth.
                    StartCoroutine(postDayBonus(curDayBonusValue));
                }

                total++;
            }
    }

    /// <summary>
    /// Awards today's bonus. It shows a one-button notice that closes on OK, adds the gold and
    /// refreshes the lobby display. Except in the case checked below, it then starts a save.
    /// </summary>
    IEnumerator postDayBonus(int address)
    {
        // 한 틱 기다려줌
        yield return null;
        // 해당 날에 맞는 보너스 금액을 골드에 증가시킨다.
        int bFaceBook = PlayerPrefs.GetInt("FaceBook", 0);
        // A preference value of 0 adds the plain value.
        if (bFaceBook == 0)
        {
            Instance.Open1Button(Language.Instance.GetString(267), InGameData.instance.data.DayBonusValue[address].ToString() + Language.Instance.GetString(268), Language.Instance.GetString(226));
            InGameData.instance.data.Gold += InGameData.instance.data.DayBonusValue[address];
        }
        else
        {
            // With the preference set, the award is 1.2 times the value, and the notice shows the
            // extra 20 percent truncated. A value of 150 shows a bonus of 30 and adds 150 * 1.2 to
            // Gold.
            int Bonus = (int)(InGameData.instance.data.DayBonusValue[address] * 0.2f);
            Instance.Open1Button(Language.Instance.GetString(267), InGameData.instance.data.DayBonusValue[address].ToString() + Language.Instance.GetString(268) + "(FaceBook Bonus : " + Bonus.ToString() + ")", Language.Instance.GetString(226));
            InGameData.instance.data.Gold += InGameData.instance.data.DayBonusValue[address] * 1.2f;
        }
        Lobby.Instance.RenewGold();

        // The save is skipped only when this is index 0 and gold equals exactly 100 after the
        // award. Every other award saves.
        if (address == 0 && InGameData.instance.data.Gold == 100)
        {
            // 첫페이지 초반 로그인 보상인경우 저장안한다.
        }
        else
        {
            StartCoroutine(saveGame());
        }
    }
    /// <summary>
    /// Saves after a one-frame wait, and only when some network is reachable. It checks every 0.5
    /// seconds of scaled time until PlayService exists and is logged in, then waits another 0.5
    /// seconds and calls Lobby.OpenSaveGame. Without a login it keeps checking.
    /// </summary>
    IEnumerator saveGame()
    {
        yield return null;
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            while (true)
            {
                if (PlayService.instance != null && PlayService.instance.bLogin)
                {
                    yield return new WaitForSeconds(0.5f);
                    break;
                }
                yield return new WaitForSeconds(0.5f);
            }
            Lobby.Instance.OpenSaveGame();
        }
    }

    /// <summary>
    /// Returns today's bonus index from InGameData when the current date is past lastPlayDate, and
    /// -1 otherwise. A last play in an earlier year takes the first branch. Day of year 40 followed
    /// by day 41 in the same year takes the second branch. A second call on the same day of the
    /// same year returns -1 only if lastPlayDate has been updated in between.
    /// </summary>
    int CheckDayBonus()
    {
        int address = -1;

        if (InGameData.instance.data.lastPlayDate.Year < DateTime.Now.Year)
        {
            InGameData.instance.SyncDateTime();
            address = InGameData.instance.GetBonusDay();
        }
        else if (InGameData.instance.data.lastPlayDate.DayOfYear < DateTime.Now.DayOfYear)
        {
            InGameData.instance.SyncDateTime();
            address = InGameData.instance.GetBonusDay();
        }

        return address;
    }
    /// <summary>
    /// Opens the day-bonus popup. It hides the box template so the boxes are cloned inactive, then
    /// clones and shows the popup. It fills the popup through ReadyDayBonus, plays its tweens,
    /// pushes it and saves data.
    /// </summary>
    public void OpenDayBonus()
    {
        PopupObjects.Instance.DayBonusBox.gameObject.active = false;
        SetOpenPopupBG();

        PopupObjects.Instance.DayBonus.depth = listPopups.Count * 2;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.DayBonus.gameObject));
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one;
        newPopup.active = true;

        // Runs after the clone is parented and active, so its boxes attach to the live popup.
        ReadyDayBonus(newPopup);

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);

        // Saves right after opening. The gold from the award is added a frame later by
        // postDayBonus and saved, if at all, through saveGame.
        InGameData.instance.SaveData();
    }
    /// <summary>
    /// Restores the saved time scale and closes every popup. CloseAllPopup restores it again, so
    /// both steps set the same value.
    /// </summary>
    public void CloseInfo()
    {
        Time.timeScale = InGameData.resumeSpeed;
        CloseAllPopup();
    }
    /// <summary>
    /// Opens the stats popup over anything already open and pauses time. The stats text is built
    /// before the template is cloned.
    /// </summary>
    public void OpenInfo()
    {
        InGameData.resumeSpeed = Time.timeScale;
        Time.timeScale = 0;

        SetOpenPopupBG();

        PopupObjects.Instance.Infomation.depth = listPopups.Count * 2;

        // Runs before Instantiate, so a label inside the template is already filled when the
        // template is copied.
        ReadyInfomation();

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.Infomation.gameObject));
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);

        stageSelect = newPopup.GetComponent<StageSelect>();

    }
    /// <summary>
    /// Opens the level-up choice. It closes everything, pauses, clones the template, and trims the
    /// clone to three choices before placing it.
    /// </summary>
    public void OpenLevelUP()
    {
        CloseAllPopup();

        InGameData.resumeSpeed = Time.timeScale;
        Time.timeScale = 0;

        SetOpenPopupBG();

        // Fixed at 0 rather than taken from the stack size.
        PopupObjects.Instance.LevelUP.depth = 0;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.LevelUP.gameObject));
        // ReadyLevelUP destroys entries on the clone only, so the template keeps all its choices
        // for the next level-up.
        ReadyLevelUP(newPopup);
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        // Starts at one third of full size, unlike most popups, which start at Vector3.one.
        newPopup.transform.localScale = Vector3.one/3.0f;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);

        stageSelect = newPopup.GetComponent<StageSelect>();

    }

    /// <summary>
    /// Fills the failure labels and halves the gold earned. An earnGold of 75 shows "Earn : 75-&gt;
    /// 37" and leaves 37.5. Each call halves the value again, so it must run once per failure, as
    /// OpenGameFail does.
    /// </summary>
    public void ReadyGameFail()
    {
        PopupObjects.Instance.FailStageLabelScore.text = "Fight Score : " + InGameData.instance.highScore;
        PopupObjects.Instance.FailStageLabelGold.text = "Earn : " + InGameData.instance.earnGold + "-> " + (int)(InGameData.instance.earnGold / 2.0f);
        PopupObjects.Instance.FailStageLabelKill.text = "Kill : " + InGameData.instance.killMons;
        InGameData.instance.earnGold /= 2.0f;
    }

    /// <summary>
    /// Shows the failure popup: background, pause, replay-button state and labels, then the usual
    /// clone and push. Escape is blocked afterwards.
    /// </summary>
    public void OpenGameFail()
    {
        SetOpenPopupBG();

        InGameData.resumeSpeed = Time.timeScale;
        Time.timeScale = 0;
        // The ad-replay button is shown only while data.replay is false. It is set on the template
        // before cloning.
        if (InGameData.instance.data.replay)
            PopupObjects.Instance.FailStageBtnAdReplay.active = false;
        else
            PopupObjects.Instance.FailStageBtnAdReplay.active = true;
        
        ReadyGameFail();
        
        PopupObjects.Instance.FailStage.depth = listPopups.Count * 2;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.FailStage.gameObject));
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);

        stageSelect = newPopup.GetComponent<StageSelect>();

        disableBack = true;


    }
    /// <summary>
    /// Copies the score, earned gold, kill count and clear time into the clear-screen labels.
    /// OpenGameClear calls it before cloning.
    /// </summary>
    public void ReadyGameClear()
    {
        PopupObjects.Instance.EndStageLabelScore.text = "Fight Score : " + InGameData.instance.highScore;
        PopupObjects.Instance.EndStageLabelGold.text = "Earn : " + InGameData.instance.earnGold;
        PopupObjects.Instance.EndStageLabelKill.text = "Kill : " + InGameData.instance.killMons;
        PopupObjects.Instance.EndStageLabelTime.text = "ClearTime : " + InGameData.instance.stageClearTime + "Sec";
    }

    /// <summary>
    /// Plain popup over the current stack, with no pause.
    /// </summary>
    public void OpenRankSelecter()
    {
        SetOpenPopupBG();
        PopupObjects.Instance.RankSelecter.depth = listPopups.Count * 2;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.RankSelecter.gameObject));
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);
    }
    /// <summary>
    /// Plain popup over the current stack, with no pause.
    /// </summary>
    public void OpenMissionSeleter()
    {
        SetOpenPopupBG();
        PopupObjects.Instance.MissionSelecter.depth = listPopups.Count * 2;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.MissionSelecter.gameObject));
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);
    }

    /// <summary>
    /// Builds the daily mission list. For each mission it writes the title and the ON/OFF state
    /// onto DMO's fields just before Instantiate of DMO.segment. It then names the copy by its
    /// index i and places it in the grid. bDayMission needs an entry for every mission in
    /// listDayMission.
    /// </summary>
    public void ReadyDayMission(GameObject PopupBase)
    {
        DayMissionObjects DMO = PopupBase.GetComponent<DayMissionObjects>();
        for (int i = 0; i < MissionChecker.instance.listDayMission.Count; i++)
        {
            DMO.segmentTitle.text = MissionChecker.instance.listDayMission[i].title;

            // ON and OFF are always set opposite to each other, from the saved flag.
            if (InGameData.instance.data.bDayMission[i] == true)
            {
                DMO.ON.active = true;
                DMO.OFF.active = false;
            }
            else
            {
                DMO.ON.active = false;
                DMO.OFF.active = true;
            }
            GameObject segment = (GameObject)Instantiate(DMO.segment);
            segment.name = i.ToString();
            segment.transform.parent = DMO.grid.transform;
            segment.transform.localScale = Vector3.one;

            segment.active = true;
        }
        DMO.grid.Reposition();
        // Left inactive. OpenDayMission activates it after parenting and scaling.
        PopupBase.active = false;
    }
    /// <summary>
    /// Same as ReadyDayMission for the normal missions, reading bMission instead of bDayMission.
    /// </summary>
    public void ReadyNormalMission(GameObject PopupBase)
    {
        NormalMissionObjects NMO = PopupBase.GetComponent<NormalMissionObjects>();
        for (int i = 0; i < MissionChecker.instance.listNormalMission.Count; i++)
        {
            NMO.segmentTitle.text = MissionChecker.instance.listNormalMission[i].title;
            if (InGameData.instance.data.bMission[i] == true)
            {
                NMO.ON.active = true;
                NMO.OFF.active = false;
            }
            else
            {
                NMO.ON.active = false;
                NMO.OFF.active = true;
            }
            GameObject segment = (GameObject)Instantiate(NMO.segment);
            segment.name = i.ToString();
            segment.transform.parent = NMO.grid.transform;
            segment.transform.localScale = Vector3.one;

            segment.active = true;
        }
        NMO.grid.Reposition();
        PopupBase.active = false;
    }
    /// <summary>
    /// Replaces the top popup with the daily mission list, shown at 0.3 scale.
    /// </summary>
    public void OpenDayMission()
    {
        // If the closed popup has a TweenScale, it stays listed while its close animation runs,
        // and the depth below accounts for that.
        ClosePopup();

        // If ClosePopup emptied the list, it hid the background, so the background is shown again
        // here.
        SetOpenPopupBG();
        // With the closing popup still listed, Count is 1 and the depth is 0. If the popup was
        // removed at once, the result is -2.
        PopupObjects.Instance.DayMission.depth = listPopups.Count * 2 - 2;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.DayMission.gameObject));
        ReadyDayMission(newPopup);
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one * 0.3f;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);
    }
    /// <summary>
    /// Same steps as OpenDayMission, for the normal mission list.
    /// </summary>
    public void OpenNormalMission()
    {
        ClosePopup();

        SetOpenPopupBG();
        PopupObjects.Instance.NormalMission.depth = listPopups.Count * 2 - 2;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.NormalMission.gameObject));
        ReadyNormalMission(newPopup);
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one * 0.3f;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);
    }
    /// <summary>
    /// Hands off to the platform achievements screen through Unity's Social API. No popup is pushed
    /// and the background is left as it is.
    /// </summary>
    public void OpenAchivement()
    {
        Social.ShowAchievementsUI();
        
    }
    /// <summary>
    /// Shows the stage-clear popup with a pause and filled labels. It then reports the finished
    /// stage to MissionChecker with the current map type and blocks Escape.
    /// </summary>
    public void OpenGameClear()
    {
        SetOpenPopupBG();
        InGameData.resumeSpeed = Time.timeScale;
        Time.timeScale = 0;

        PopupObjects.Instance.EndStage.depth = listPopups.Count * 2;
        ReadyGameClear();

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.EndStage.gameObject));
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);

        stageSelect = newPopup.GetComponent<StageSelect>();
        MissionChecker.instance.finishStage(DynamicMapMaker.instance.type);



		disableBack = true;


    }

    /// <summary>
    /// Closes the popup recorded by OpenUpgrade, whichever popup is on top, then saves data. It
    /// needs OpenUpgrade to have run since the last call, because the field is cleared here. The
    /// background is hidden at once even if other popups remain.
    /// </summary>
    public void CloseUpgrade()
    {
        SetClosePopupBG();

        // Only checks that some popup is listed, not that it is the upgrade popup.
        if (listPopups.Count > 0)
        {
            GameObject obj = upgradePopupData.gameObject;
            upgradePopupData = null;
            TweenScale scl = obj.GetComponent<TweenScale>();
            if (scl == null)
            {
                listPopups.Remove(obj);
                Destroy(obj);
            }
            else
                StartCoroutine(postClosePopup(scl));
        }
        InGameData.instance.SaveData();
    }

    /// <summary>
    /// Shows the stage selector, with seven stage buttons enabled or locked from bStages. These are
    /// written on the template before cloning. The button array, the lock array and bStages each
    /// need seven entries.
    /// </summary>
    public void OpenStageSelect()
    {
        SetOpenPopupBG();

        for(int i = 0; i < 7; i++)
        {
            PopupObjects.Instance.SelectStageButtons[i].enabled = InGameData.instance.data.bStages[i];
            PopupObjects.Instance.SelectStageLocks[i].gameObject.active = !InGameData.instance.data.bStages[i];
        }

        PopupObjects.Instance.SelectStage.depth = listPopups.Count * 2;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.SelectStage.gameObject));
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);

        stageSelect = newPopup.GetComponent<StageSelect>();
    }

    /// <summary>
    /// Only writes text into ReadyStageExp. It opens nothing.
    /// </summary>
    public void ReadyStage(string value)
    {
        PopupObjects.Instance.ReadyStageExp.text = value;
    }

    /// <summary>
    /// Plain popup over the current stack.
    /// </summary>
    public void OpenReadyStage()
    {
        SetOpenPopupBG();

        PopupObjects.Instance.ReadyStage.depth = listPopups.Count * 2;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.ReadyStage.gameObject));
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);
    }
    /// <summary>
    /// Opens the upgrade popup and keeps its UpgradeObjects, so that CloseUpgrade can later close
    /// this exact popup.
    /// </summary>
    public void OpenUpgrade()
    {
        SetOpenPopupBG();

        PopupObjects.Instance.Upgrade.depth = listPopups.Count * 2;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.Upgrade.gameObject));
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);


        upgradePopupData = newPopup.GetComponent<UpgradeObjects>();

    }
    /// <summary>
    /// Confirm dialog. It writes the texts into every label of each array and binds OK to the
    /// method named calbackfunc on Object. Cancel is bound to CloseAllPopup or ClosePopup. The
    /// dialog is then cloned and pushed.
    /// </summary>
    public void Open2Button(MonoBehaviour Object, string TitleText, string ContendText, string button1, string button2, string calbackfunc, CloseType ctype = CloseType.Self)
    {
        SetOpenPopupBG();

        for (int i = 0; i < PopupObjects.Instance.Button2Title.Length; i++)
            PopupObjects.Instance.Button2Title[i].text = TitleText;
        for (int i = 0; i < PopupObjects.Instance.Button2Content.Length; i++)
            PopupObjects.Instance.Button2Content[i].text = ContendText;
        for (int i = 0; i < PopupObjects.Instance.Button2OkLabel.Length; i++)
            PopupObjects.Instance.Button2OkLabel[i].text = button1;
        for (int i = 0; i < PopupObjects.Instance.Button2CancelLabel.Length; i++)
            PopupObjects.Instance.Button2CancelLabel[i].text = button2;

        
        // Only the first onClick entry is rebound, so the template button needs at least one
        // entry. The template itself changes, so it keeps these bindings until the next call.
        PopupObjects.Instance.Button2Ok.onClick[0].Set(Object, calbackfunc);
        // CloseType.All makes Cancel clear the whole stack, as CloseBeforePopupInGame uses over a
        // paused game. Self closes just the top popup.
        if (ctype == CloseType.All)
            PopupObjects.Instance.Button2Cancel.onClick[0].Set(this, "CloseAllPopup");
        else
            PopupObjects.Instance.Button2Cancel.onClick[0].Set(this, "ClosePopup");

        PopupObjects.Instance.Button2.depth = listPopups.Count * 2;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.Button2.gameObject));
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);
    }
    /// <summary>
    /// OK calls Fnc on callBase by name. Nothing here closes the popup, so that method has to do it
    /// if needed.
    /// </summary>
    public void Open1Button(MonoBehaviour callBase, string title, string content, string Btn, string Fnc)
    {
        SetOpenPopupBG();

        for (int i = 0; i < PopupObjects.Instance.Button1Title.Length; i++)
            PopupObjects.Instance.Button1Title[i].text = title;
        for (int i = 0; i < PopupObjects.Instance.Button1Content.Length; i++)
            PopupObjects.Instance.Button1Content[i].text = content;
        for (int i = 0; i < PopupObjects.Instance.Button1OkLabel.Length; i++)
            PopupObjects.Instance.Button1OkLabel[i].text = Btn;

        PopupObjects.Instance.Button1Ok.onClick[0].Set(callBase, Fnc);

        PopupObjects.Instance.Button1.depth = listPopups.Count * 2;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.Button1.gameObject));
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);
    }

    /// <summary>
    /// closetype decides whether OK closes all popups or only the top one.
    /// </summary>
    public void Open1Button(string title, string content, string Btn, CloseType closetype)
    {
        SetOpenPopupBG();

        for (int i = 0; i < PopupObjects.Instance.Button1Title.Length; i++)
            PopupObjects.Instance.Button1Title[i].text = title;
        for (int i = 0; i < PopupObjects.Instance.Button1Content.Length; i++)
            PopupObjects.Instance.Button1Content[i].text = content;
        for (int i = 0; i < PopupObjects.Instance.Button1OkLabel.Length; i++)
            PopupObjects.Instance.Button1OkLabel[i].text = Btn;


        if (closetype == CloseType.All)
            PopupObjects.Instance.Button1Ok.onClick[0].Set(this, "CloseAllPopup");
        else
            PopupObjects.Instance.Button1Ok.onClick[0].Set(this, "ClosePopup");

        PopupObjects.Instance.Button1.depth = listPopups.Count * 2;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.Button1.gameObject));
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);
    }
    /// <summary>
    /// OK always closes only the top popup. postDayBonus uses this form.
    /// </summary>
    public void Open1Button(string title, string content, string Btn)
    {
        SetOpenPopupBG();

        for (int i = 0; i < PopupObjects.Instance.Button1Title.Length; i++)
            PopupObjects.Instance.Button1Title[i].text = title;
        for (int i = 0; i < PopupObjects.Instance.Button1Content.Length; i++)
            PopupObjects.Instance.Button1Content[i].text = content;
        for (int i = 0; i < PopupObjects.Instance.Button1OkLabel.Length; i++)
            PopupObjects.Instance.Button1OkLabel[i].text = Btn;

        
        PopupObjects.Instance.Button1Ok.onClick[0].Set(this, "ClosePopup");

        PopupObjects.Instance.Button1.depth = listPopups.Count * 2;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.Button1.gameObject));
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one;
        newPopup.active = true;

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();
        listPopups.Add(newPopup);
    }
    /// <summary>
    /// Shows a message with no buttons and closes that popup after waitTime seconds. Unlike the
    /// other popups, it is pushed before its tweens are rewound.
    /// </summary>
    public void Open0Button(string title, string content, float waitTime)
    {
        SetOpenPopupBG();
        for (int i = 0; i < PopupObjects.Instance.Button0Title.Length; i++)
            PopupObjects.Instance.Button0Title[i].text = title;
        for (int i = 0; i < PopupObjects.Instance.Button0Content.Length; i++)
            PopupObjects.Instance.Button0Content[i].text = content;

        PopupObjects.Instance.Button0.depth = listPopups.Count * 2;

        GameObject newPopup = ((GameObject)Instantiate(PopupObjects.Instance.Button0.gameObject));
        newPopup.transform.parent = PopupObjects.Instance.insPopups.transform;
        newPopup.transform.localPosition = Vector3.zero;
        newPopup.transform.localScale = Vector3.one;
        newPopup.active = true;
        listPopups.Add(newPopup);

        TweenAlpha alpha = newPopup.GetComponent<TweenAlpha>();
        TweenPosition position = newPopup.GetComponent<TweenPosition>();
        alpha.enabled = true;
        position.enabled = true;
        alpha.ResetToBeginning();
        position.ResetToBeginning();

        // waitClose uses WaitForSeconds, which counts scaled time, so the popup stays open while
        // timeScale is 0.
        StartCoroutine(waitClose(waitTime, newPopup));

    }
    /// <summary>
    /// Closes the given popup, not the top one. Without a TweenScale it hides the background even
    /// if other popups remain. With one, postClosePopup keeps the background while other popups
    /// remain.
    /// </summary>
    IEnumerator waitClose(float time, GameObject obj)
    {
        yield return new WaitForSeconds(time);
        TweenScale scl = obj.GetComponent<TweenScale>();
        if (scl == null)
        {
            listPopups.Remove(obj);
            Destroy(obj);
            SetClosePopupBG();
        }
        else
        {
            StartCoroutine(postClosePopup(scl));

        }
    }


    /// <summary>
    /// The background is one shared object, not one per popup.
    /// </summary>
    void SetOpenPopupBG()
    {
        PopupObjects.Instance.popupBG.active = true;
    }
    void SetClosePopupBG()
    {
        PopupObjects.Instance.popupBG.active = false;
    }

    /// <summary>
    /// Hides the background only when nothing is listed.
    /// </summary>
    void SetCloseBeforePopupBG()
    {
        if (listPopups.Count == 0)
        {
            PopupObjects.Instance.popupBG.active = false;
        }
    }
    /// <summary>
    /// Back-key close of the top popup. The first background check acts only when the list is
    /// already empty, and after an immediate removal it runs again. On the immediate path the time
    /// scale and disableBack are left alone.
    /// </summary>
    public void CloseBeforePopup()
    {
        SetCloseBeforePopupBG();
        
        if (listPopups.Count > 0)
        {
            GameObject obj = listPopups[listPopups.Count - 1];
            TweenScale scl = obj.GetComponent<TweenScale>();
            if (scl == null)
            {
                listPopups.Remove(obj);
                Destroy(obj);
                SetCloseBeforePopupBG();
            }
            else
                StartCoroutine(postBeforeClosePopup(scl));
        }
    }

    /// <summary>
    /// Lobby back key. It does nothing while the waiting indicator is on. Otherwise it closes the
    /// top popup if there is one, or else asks whether to quit, with OK calling StartExit.
    /// </summary>
    public void CloseBeforePopupLobby()
    {
        if (PopupObjects.Instance.waiting.active)
            return;

        SetCloseBeforePopupBG();

        if (listPopups.Count > 0)
        {
            GameObject obj = listPopups[listPopups.Count - 1];
            TweenScale scl = obj.GetComponent<TweenScale>();
            if (scl == null)
            {
                listPopups.Remove(obj);
                Destroy(obj);
                SetCloseBeforePopupBG();
            }
            else
                StartCoroutine(postBeforeClosePopup(scl));
        }
        else
        {
            Instance.Open2Button(this, Language.Instance.GetString(224), Language.Instance.GetString(225), Language.Instance.GetString(226), Language.Instance.GetString(227), "StartExit", CloseType.Self);
        }
    }
	/// <summary>
	/// Pets back key. It works like the lobby version but without the waiting check. With nothing
	/// open it asks whether to go to the lobby.
	/// </summary>
	public void CloseBeforePopupPets()
	{
		SetCloseBeforePopupBG();
		
		if (listPopups.Count > 0)
		{
			GameObject obj = listPopups[listPopups.Count - 1];
			TweenScale scl = obj.GetComponent<TweenScale>();
			if (scl == null)
			{
				listPopups.Remove(obj);
				Destroy(obj);
				SetCloseBeforePopupBG();
			}
			else
				StartCoroutine(postBeforeClosePopup(scl));
		}
		else
		{
			Instance.Open2Button(this, Language.Instance.GetString(224), Language.Instance.GetString(248), Language.Instance.GetString(226), Language.Instance.GetString(227), "GoLobby", CloseType.Self);
		}
	}
    /// <summary>
    /// In-game back key. It closes the top popup and restores time once the stack is empty. With
    /// nothing open it pauses and asks whether to leave for the lobby; Cancel closes all popups and
    /// so restores time.
    /// </summary>
    public void CloseBeforePopupInGame()
    {
        SetCloseBeforePopupBG();

        if (listPopups.Count > 0)
        {
            GameObject obj = listPopups[listPopups.Count - 1];
            TweenScale scl = obj.GetComponent<TweenScale>();
            if (scl == null)
            {
                listPopups.Remove(obj);
                Destroy(obj);
                SetCloseBeforePopupBG();
                if(listPopups.Count == 0)
                    Time.timeScale = InGameData.resumeSpeed;
            }
            else
                StartCoroutine(postBeforeClosePopup(scl));
        }
        else
        {
            Instance.Open2Button(this, Language.Instance.GetString(244), Language.Instance.GetString(245), Language.Instance.GetString(226), Language.Instance.GetString(227), "GoLobby", CloseType.All);
            // Saved after the dialog opens. Open2Button does not change the time scale, so the
            // saved value is the running one.
            InGameData.resumeSpeed = Time.timeScale;
            Time.timeScale = 0;
        }
    }


    /// <summary>
    /// Called by name from the lobby exit dialog.
    /// </summary>
    public void StartExit()
    {
        Application.Quit();
    }
    /// <summary>
    /// Called by name from the pets and in-game dialogs. It loads the Lobby scene with
    /// Application.LoadLevel.
    /// </summary>
    public void GoLobby()
    {
        Application.LoadLevel("Lobby");
    }

    /// <summary>
    /// Close coroutine for the back-key paths. It enables the scale tween and waits frame by frame
    /// until the component is disabled again. It then rewinds and replays the scale, alpha and
    /// position tweens, and in that same frame removes and destroys the object. It ends like
    /// postClosePopup: the background is hidden and the time scale restored only when the list is
    /// empty.
    /// </summary>
    public IEnumerator postBeforeClosePopup(TweenScale scale)
    {
        scale.enabled = true;

        while (true)
        {
            if (!scale.enabled)
            {
                scale.enabled = true;
                scale.ResetToBeginning();
                scale.Play();
                scale.enabled = false;
                TweenAlpha alpha = scale.gameObject.GetComponent<TweenAlpha>();
                TweenPosition position = scale.gameObject.GetComponent<TweenPosition>();
                alpha.enabled = true;
                position.enabled = true;
                alpha.ResetToBeginning();
                position.ResetToBeginning();
                break;
            }
            yield return null;
        }

        listPopups.Remove(scale.gameObject);
        Destroy(scale.gameObject);
        SetCloseBeforePopupBG();

        if (listPopups.Count == 0)
            Time.timeScale = InGameData.resumeSpeed;
    }
    /// <summary>
    /// Closes every listed popup. It hides the background, clears disableBack and restores the time
    /// scale at once, even while tweened popups are still closing.
    /// </summary>
    public void CloseAllPopup()
    {
        disableBack = false;
        SetClosePopupBG();

        // Runs backwards so that removing entry i does not shift the entries not yet visited.
        // Tweened popups stay listed until their coroutines finish.
        for (int i = listPopups.Count - 1; i >= 0; i--)
        {
            GameObject obj = listPopups[i];
            TweenScale scl = obj.GetComponent<TweenScale>();
            if (scl == null)
            {
                listPopups.Remove(obj);
                Destroy(obj);
            }
            else
                StartCoroutine(postClosePopup(scl));
        }

        Time.timeScale = InGameData.resumeSpeed;
    }

    /// <summary>
    /// Closes the top popup and re-enables Escape. On the immediate path the background and time
    /// scale change only when the list is empty. Otherwise postClosePopup handles them.
    /// </summary>
    public void ClosePopup()
    {
        disableBack = false;

        if (listPopups.Count > 0)
        {
            GameObject obj = listPopups[listPopups.Count - 1];
            TweenScale scl = obj.GetComponent<TweenScale>();
            if (scl == null)
            {
                listPopups.Remove(obj);
                Destroy(obj);

                if (listPopups.Count == 0)
                {
                    Time.timeScale = InGameData.resumeSpeed;
                    SetClosePopupBG();
                }
            }
            else
                StartCoroutine(postClosePopup(scl));
        }
    }

    /// <summary>
    /// Close coroutine for the non-back-key paths. It waits and cleans up the same way as
    /// postBeforeClosePopup.
    /// </summary>
    public IEnumerator postClosePopup(TweenScale scale)
    {
        scale.enabled = true;

        while (true)
        {
            if (!scale.enabled)
            {
                scale.enabled = true;
                scale.ResetToBeginning();
                scale.Play();
                scale.enabled = false;
                TweenAlpha alpha = scale.gameObject.GetComponent<TweenAlpha>();
                TweenPosition position = scale.gameObject.GetComponent<TweenPosition>();
                alpha.enabled = true;
                position.enabled = true;
                alpha.ResetToBeginning();
                position.ResetToBeginning();
                break;
            }
            yield return null;
        }

        listPopups.Remove(scale.gameObject);
        Destroy(scale.gameObject);

        if (listPopups.Count == 0)
        {
            SetClosePopupBG();

            Time.timeScale = InGameData.resumeSpeed;
        }
    }

    /// <summary>
    /// The waiting indicator is a separate object. It is not in listPopups and does not use the
    /// background. CloseBeforePopupLobby ignores Escape while it is on.
    /// </summary>
    public void OpenWaiting()
    {
        PopupObjects.Instance.waiting.active = true;
    }
    public void CloseWaiting()
    {
        PopupObjects.Instance.waiting.active = false;
    }
    /// <summary>
    /// Shows the indicator and hides it after waitTime seconds of scaled time.
    /// </summary>
    public void OpenWaiting(float waitTime)
    {
        OpenWaiting();
        StartCoroutine(processWaiting(waitTime));
    }
    IEnumerator processWaiting(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        CloseWaiting();
    }


    /// <summary>
    /// On Escape, unless disableBack is set, routes to the close method for the loaded scene. Scene
    /// names are lower-cased first, so "Lobby" and "lobby" both match. Any other scene ignores the
    /// key.
    /// </summary>
    public void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) && !disableBack)
        {
            if (Application.loadedLevelName.ToLower() == "lobby")
            {
                Instance.CloseBeforePopupLobby();
            }
            else if (Application.loadedLevelName.ToLower() == "pets")
            {
                Instance.CloseBeforePopupPets();
            }
            else if (Application.loadedLevelName.ToLower() == "newgame")
            {
                Instance.CloseBeforePopupInGame();
            }
            
        }
    }

}
