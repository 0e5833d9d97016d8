/*
 * Wraps the Facebook Unity SDK for one game: startup and login, a coroutine that loads the
 * player's name, picture and friend list one request at a time, and invite and feed-share actions
 * that pay a gold reward and then start a ten-day cooldown kept in PlayerPrefs. SDK callbacks set
 * public flags, and coroutines poll those flags once per frame instead of chaining callbacks. For
 * an invite or feed share, the action sets bProcess, HandleResult clears it and records success in
 * bResult, and the waiting reward coroutine reads both. Init loads the cooldown ticks, so it has
 * to run before any cooldown check.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Facebook.Unity;

public class FBManager : MonoBehaviour
{
    public static FBManager instance;

	/// <summary>
	/// Text of the latest SDK result, prefixed by its kind (error, cancelled, success or empty) in
	/// HandleResult; emptied before each new invite or share.
	/// </summary>
	public string LastResponse = string.Empty;

    public string mAppID;

    public string mMyID;
    public string mMyName;
    public string mMyPictureURL;
    public Texture2D mMyPicture;
    public uint mMyScore = 0;
    public uint mScoreDate = 0;
    public uint mScoreWeek = 0;
    public uint mScoreYear = 0;

    public List<FriendInfo> mFriends;

    /// <summary>
    /// Completion flags, each set once by its own step and polled by GetMyInfo, which waits on them
    /// in this order.
    /// </summary>
    public bool bGetLogin = false;
    public bool bGetMyinfo = false;
    public bool bGetMyPhoto = false;
    public bool bGetFriends = false;
    public bool bGetFriendsScore = false;

    public bool bReadyAllData = false;

    /// <summary>
    /// Handshake for invite and share: callers set bProcess to true, HandleResult clears it and
    /// writes bResult, and the reward coroutines wait for the clear.
    /// </summary>
    public bool bProcess;
    public bool bResult;

    /// <summary>
    /// Cooldown deadlines in DateTime ticks (100 ns units) of local time; a deadline in the past
    /// means the action is available again.
    /// </summary>
    public long inviteTicks;
    public long feedTicks;

    public bool CheckInviteRefill()
    {
        if (inviteTicks < DateTime.Now.Ticks)
            return true;

        return false;
    }
    public void GetInviteNextTime()
    {
        // If no value is stored, the default is the start of today, which is already past, so the
        // first invite is allowed at once; long.Parse throws on a stored value that is not a
        // number.
        inviteTicks = long.Parse(PlayerPrefs.GetString("InviteNextTime", DateTime.Today.Ticks.ToString()));
    }
    public void SetInviteNextTime()
    {
        DateTime dt = DateTime.Now;
        // Ten days is 240 hours, which is 864,000 seconds or 8,640,000,000,000 ticks.
        inviteTicks = dt.Ticks + TimeSpan.FromHours(24 * 10).Ticks;
        PlayerPrefs.SetString("InviteNextTime", inviteTicks.ToString());
    }
    public void SetFeedNextTime()
    {
        DateTime dt = DateTime.Now;
        feedTicks = dt.Ticks + TimeSpan.FromHours(24 * 10).Ticks;
        PlayerPrefs.SetString("FeedNextTime", feedTicks.ToString());
    }
    public bool CheckFeedRefill()
    {
        if (feedTicks < DateTime.Now.Ticks)
            return true;
        
        return false;
    }
    public int GetRemainInvite()
    {
        if (CheckInviteRefill())
            return 0;

        long ticks = DateTime.Now.Ticks;
        // Remaining ticks divided by 10,000,000 ticks per second; the largest value, 864,000
        // seconds, fits easily in an int.
        return (int)((inviteTicks - ticks) / TimeSpan.TicksPerSecond);
    }
    public int GetRemainFeed()
    {
        if (CheckFeedRefill())
            return 0;

        long ticks = DateTime.Now.Ticks;
        return (int)((feedTicks - ticks) / TimeSpan.TicksPerSecond);
    }
    public string GetRemainTime(int sec)
    {
        // Hours are not wrapped at 24 and minutes are not zero-padded: sec = 90061 gives h = 25
        // and m = 61 / 60 = 1, so the result is "25:1".
        int h = sec / 60 / 60;
        int m = sec % 3600 / 60;

        string txt = h.ToString() + ":" + m.ToString();

        return txt;
    }
    public void GetFeedNextTime()
    {
        feedTicks = long.Parse(PlayerPrefs.GetString("FeedNextTime", DateTime.Today.Ticks.ToString()));
    }

    // Use this for initialization
    void Start()
    {
        // Only the first instance registers, and it hides its own GameObject; later copies leave
        // the static alone.
        if (instance == null)
        {
            instance = this;
            instance.gameObject.SetActive(false);
        }
    }
    public void OnDestroy()
    {
        instance = null;
    }
    public void Init()
    {
        // If a session already exists, init and login are skipped and the profile load starts at
        // once; either way the cooldowns are then read from PlayerPrefs.
        if(FB.IsLoggedIn == false)
        {
            bGetLogin = false;
            FB.Init(CallAfterInit, OnPauseResumeUnity);
        }
        else
        {
            FB.ActivateApp();
            bGetLogin = true;
            StartCoroutine(GetMyInfo());
        }

        GetFeedNextTime();
        GetInviteNextTime();
    }

    /// <summary>
    /// Stops game time while the SDK shows its own UI over the game and starts it again when the
    /// game is shown.
    /// </summary>
    private void OnPauseResumeUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    void CallAfterInit()
    {
        FB.ActivateApp();

        // A stored 1 means a login succeeded before, so the permission dialog is skipped and the
        // login is taken as done.
        int first = PlayerPrefs.GetInt("FaceBook", 0);
        if (first != 1)
        {
            FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, HandleResult);
        }
        else
        {
            bGetLogin = true;
        }

        // Starts even while the login dialog is open; the coroutine waits frame by frame until
        // bGetLogin turns true.
        StartCoroutine(GetMyInfo());
    }
    /// <summary>
    /// Shared by login, app requests and shares, so any successful result also marks the player as
    /// logged in and stores the FaceBook preference.
    /// </summary>
    protected void HandleResult(IResult result)
    {
        if (result == null)
        {
            LastResponse = "Null Response\n";
			bResult = false;
            return;
        }

        if (!string.IsNullOrEmpty(result.Error))
        {
            LastResponse = "Error Response:\n" + result.Error;
			bResult = false;
        }
        else if (result.Cancelled)
        {
            LastResponse = "Cancelled Response:\n" + result.RawResult;
			bResult = false;
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
			LastResponse = "Success Response:\n" + result.RawResult;
			PlayerPrefs.SetInt("FaceBook", 1);
            bGetLogin = true;
            bResult = true;
        }
        else
        {
            LastResponse = "Empty Response\n";
			bResult = false;
        }

        // Cleared last, after bResult is written, so a waiting reward coroutine never sees
        // bProcess false together with an old bResult.
        bProcess = false;
    }

    /// <summary>
    /// Loops each frame until login is confirmed, then runs the Graph requests in order, each
    /// started only after the flag from the one before is set.
    /// </summary>
    IEnumerator GetMyInfo()
    {
        while (true)
        {
            yield return 0;
            if (bGetLogin)
            {
                FB.API("/me?fields=id,name", HttpMethod.GET, MyInfoCallback);
                {
                    while (true)
                    {
                        if (bGetMyinfo)
                            break;

                        yield return 0;
                    }
                }

                FB.API("/me?fields=picture.height(80).width(80)", HttpMethod.GET, MyPictureCallback);
                {
                    while (true)
                    {
                        if (bGetMyPhoto)
                            break;

                        yield return 0;
                    }
                }

                FB.API("/me?fields=friends.fields(id,name,picture.height(80).width(80))", HttpMethod.GET, MyFriendsInfoCallback);
                {
                    while (true)
                    {
                        if (bGetFriends)
                            break;

                        yield return 0;
                    }
                }

                {
                    while (true)
                    {
                        if (bGetFriendsScore)
                            break;

                        yield return 0;
                    }
                }


                bReadyAllData = true;
                PlayerPrefs.SetInt("FaceBook", 1);
                break;
            }
        }

    }
    void MyInfoCallback(IGraphResult result)
    {
        // Both values are parsed from the same raw JSON text of the /me response.
        mMyName = FBUtil.DeserializeJSONProfileName(result.RawResult);
        mMyID = FBUtil.DeserializeJSONProfileID(result.RawResult);

        Debug.Log("mMyName = " + mMyName + " / mMyID = " + mMyID);
        Debug.Log("AppID : " + FB.AppId);
        bGetMyinfo = true;
    }

    /// <summary>
    /// Parses the json response of the friends list request
    /// </summary>
    /// <param name='result'> Result of the request </param>
    void MyFriendsInfoCallback(IGraphResult result)
	{
        FBUtil.DeserializeJSONFriends(result.RawResult, out mFriends);
        bGetFriends = true;
    }

    void MyPictureCallback(IGraphResult result)
	{
        // The SDK returns the profile picture as a texture, and the URL is parsed as well.
        mMyPicture = result.Texture;
        mMyPictureURL = FBUtil.DeserializeJSONPictureURL(result.RawResult);

        bGetMyPhoto = true;
    }

    public void CallInviteFriend()
    {
        // Outside the cooldown, a popup shows the time left, built from GetRemainTime and a
        // localized suffix.
        if(CheckInviteRefill())
        {
            LastResponse = string.Empty;
            // Set before the coroutine starts so that its first check, one frame later, sees a
            // request in progress.
            bProcess = true;

            StartCoroutine(waitFBReward1());

            FB.AppRequest(
            "Come play this great game!",
            null,
            null,
            null,
            null,
            null,
            null,
            delegate (IAppRequestResult result)
            {
                Debug.Log(result.RawResult);
                HandleResult(result);
            }
            );
        }
        else
        {
            PopupManager.Instance.Open1Button(Language.Instance.GetString(224), GetRemainTime(GetRemainInvite()) + Language.Instance.GetString(307), Language.Instance.GetString(226));
        }
    }
    /// <summary>
    /// Waits for HandleResult to clear bProcess; only on success does it grant 100 gold and restart
    /// the invite cooldown, and bResult is reset in every case.
    /// </summary>
    IEnumerator waitFBReward1()
    {
        yield return 0;
        while (true)
        {
            if(!bProcess)
            {
                if (bResult)
                {
                    PopupManager.Instance.Open1Button(Language.Instance.GetString(224), Language.Instance.GetString(306), Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += 100;
                    SetInviteNextTime();
                }
                    break;
            }
            yield return 0;
        }
        bResult = false;
    }
    /// <summary>
    /// Same as waitFBReward1, except that success restarts the feed cooldown.
    /// </summary>
    IEnumerator waitFBReward2()
    {
        yield return 0;
        while (true)
        {
            if (!bProcess)
            {
                if (bResult)
                {
                    PopupManager.Instance.Open1Button(Language.Instance.GetString(224), Language.Instance.GetString(306), Language.Instance.GetString(226));
                    InGameData.instance.data.Gold += 100;
                    SetFeedNextTime();
                }
                break;
            }
            yield return 0;
        }
        bResult = false;
    }

    /// <summary>
    /// Has no cooldown, reward or waiting coroutine; the result only produces a popup through
    /// HandleShareInvite.
    /// </summary>
    public void ShareGameInfo()
    {
        LastResponse = string.Empty;
        bProcess = true;

        Uri uri = new Uri("https://play.google.com/store/apps/details?id=com.jallerel.swings");

        Uri imageUri = new Uri("https://lh3.googleusercontent.com/uLK8NUEDHzzXq_5ErEYygPe47GP_5t--QLuWrouoqAKk-un3JoupZrF7Iih0UICkpTE=h900");

        FB.ShareLink(uri, string.Empty, string.Empty, imageUri, HandleShareInvite);
    }

    public void FeedShare()
    {
        if (CheckFeedRefill())
        {
            // Range with int bounds excludes the upper bound, so rnd is 0, 1 or 2; each case uses
            // the same link and image and differs only in its pair of localized caption and
            // description strings.
            int rnd = UnityEngine.Random.Range(0, 3);
            LastResponse = string.Empty;
            bProcess = true;

            StartCoroutine(waitFBReward2());

            switch (rnd)
            {
            case 0:
                {
                    Uri uri = new Uri("https://play.google.com/store/apps/details?id=com.jallerel.swings");
                    Uri imageUri = new Uri("https://lh3.googleusercontent.com/uLK8NUEDHzzXq_5ErEYygPe47GP_5t--QLuWrouoqAKk-un3JoupZrF7Iih0UICkpTE=h900");
                    FB.FeedShare(string.Empty, uri, "Swings Minimons", Language.Instance.GetString(300), Language.Instance.GetString(301), imageUri, string.Empty, HandleFeedShare);
                    break;
                }
            case 1:
                {
                    Uri uri = new Uri("https://play.google.com/store/apps/details?id=com.jallerel.swings");
                    Uri imageUri = new Uri("https://lh3.googleusercontent.com/uLK8NUEDHzzXq_5ErEYygPe47GP_5t--QLuWrouoqAKk-un3JoupZrF7Iih0UICkpTE=h900");
                    FB.FeedShare(string.Empty, uri, "Swings Minimons", Language.Instance.GetString(302), Language.Instance.GetString(303), imageUri, string.Empty, HandleFeedShare);
                    break;
                }
            case 2:
                {
                    Uri uri = new Uri("https://play.google.com/store/apps/details?id=com.jallerel.swings");
                    Uri imageUri = new Uri("https://lh3.googleusercontent.com/uLK8NUEDHzzXq_5ErEYygPe47GP_5t--QLuWrouoqAKk-un3JoupZrF7Iih0UICkpTE=h900");
                    FB.FeedShare(string.Empty, uri, "Swings Minimons", Language.Instance.GetString(304), Language.Instance.GetString(305), imageUri, string.Empty, HandleFeedShare);
                    break;
                }
            }
        }
        else
            PopupManager.Instance.Open1Button(Language.Instance.GetString(224), GetRemainTime(GetRemainFeed()) + Language.Instance.GetString(307), Language.Instance.GetString(226));
    }

    protected void HandleInviteResult(IResult result)
    {
        HandleResult(result);
        // The popup only appears when a raw result came back, whether that was a success or a
        // cancel.
        if (!string.IsNullOrEmpty(result.RawResult))
        {
            PopupManager.Instance.Open1Button("Success - Check log for details", LastResponse , " OK");
        }
    }
    protected void HandleShareInvite(IResult result)
    {
        HandleResult(result);
        if (!string.IsNullOrEmpty(result.RawResult))
        {
            PopupManager.Instance.Open1Button("Success - Check log for details", LastResponse, " OK");
        }
    }
    /// <summary>
    /// Only passes the result to HandleResult, which clears bProcess so that waitFBReward2 can
    /// finish and pay the reward.
    /// </summary>
    protected void HandleFeedShare(IResult result)
    {
        HandleResult(result);
    }
}
