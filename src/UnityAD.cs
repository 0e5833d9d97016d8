/*
 * Shows Unity Ads videos for two rewards: a replay through PlayerControl, and a lobby gold gift
 * limited by a cooldown. The first instance becomes the singleton, restores the next-allowed time
 * from PlayerPrefs as DateTime ticks, and starts a once-per-second coroutine that writes the
 * remaining cooldown into the lobby labels. Later instances destroy themselves. Both show paths
 * poll every frame until an ad is ready, then send the outcome to their own result handler.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System;
using System.Collections.Generic;

public class UnityAD : MonoBehaviour
{
	public static UnityAD instance;
	/// <summary>
	/// Local-clock tick value after which the ad gift is available again; it is saved under
	/// "nextADticks".
	/// </summary>
	public long ticks;

	void Start()
	{
		if(instance == null)
		{
			instance = this;
			// With no saved value the default is today's midnight, which has already passed, so
			// the gift starts out available.
			ticks = Int64.Parse(PlayerPrefs.GetString("nextADticks", DateTime.Today.Ticks.ToString()));
			StartCoroutine(updateRemain());
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	public void ShowADReplay ()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			if(PopupManager.Instance != null)
				PopupManager.Instance.Open1Button(Language.Instance.GetString(224), Language.Instance.GetString(240), Language.Instance.GetString(226));
		}
		
		else
			StartCoroutine(postShowAD ());
	}

	/// <summary> 광고 나올 때까지 기다렸다 나온 뒤에 광고 보여주게 해 줌! </summary>	
	IEnumerator postShowAD ()
	{
		yield return null;
		
		while(true)
		{
			if(Advertisement.IsReady())
			{
				var options = new ShowOptions { resultCallback = HandleShowResult };
				Advertisement.Show(string.Empty, options);
				break;
			}
			
			yield return null;
		}
	}
	
	private void HandleShowResult (ShowResult result)
    {
      	switch (result)
      	{
        case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			// Only a fully watched ad grants the replay; a skipped or failed view changes nothing.
			PlayerControl.instance.Replay();
			PopupManager.Instance.CloseAllPopup();
			InGameData.instance.data.replay = true;
			break;

        case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;

        case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
      }
    }



	public void OpenADGift ()
	{
		if(CheckADRefill())
		{
			PopupManager.Instance.Open2Button(this, Language.Instance.GetString(234), Language.Instance.GetString(241), Language.Instance.GetString(226), Language.Instance.GetString(227), "OKAdGift", CloseType.Self);
		}
		else
		{
			
		}
	}

	public void OKAdGift ()
	{
		PopupManager.Instance.ClosePopup();
		PopupManager.Instance.OpenWaiting(10);
		StartCoroutine(postOKAdGift ());
	}

	IEnumerator postOKAdGift ()
	{
		yield return null;
		
		while(true)
		{
			if(Advertisement.IsReady())
			{
				var options = new ShowOptions { resultCallback = HandleShowResult2 };
				Advertisement.Show(string.Empty, options);
				break;
			}
			
			yield return null;
		}
		// The waiting overlay closes right after Show is called, not when the result arrives.
		PopupManager.Instance.CloseWaiting();
	}

	private void HandleShowResult2 (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");

			// The integer Range excludes its maximum, so the reward is 200 to 499 gold.
			int ran = UnityEngine.Random.Range(200, 500);
			PopupManager.Instance.Open1Button(Language.Instance.GetString(242), ran.ToString() + Language.Instance.GetString(243), "확인");
			InGameData.instance.data.Gold += ran;
			InGameData.instance.SaveData();

			DateTime now = DateTime.Now;
			
			// 180000000000 ticks of 100 ns each is 18000 seconds, or five hours, which matches the
			// notification delay passed below.
			ticks = now.Ticks + 180000000000;
			
			
			PlayerPrefs.SetString("nextADticks", ticks.ToString());
			Lobby.Instance.ScheduleNotification(18000);
			break;
			
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
			
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	public bool CheckADRefill ()
	{
		// The cooldown counts as expired only when the stored time is strictly earlier than now.
		if(ticks < DateTime.Now.Ticks)
			return true;
		return false;
	}

	public int GetRemainADTimeSEC ()
	{
		if(CheckADRefill())
			return 0;
		
		long nowticks = DateTime.Now.Ticks;
		// Integer division truncates, so 90.9 seconds remaining is reported as 90.
		return (int)((ticks - nowticks)/TimeSpan.TicksPerSecond);
	}

	public void SetRemainTime (int sec)
	{
		if(sec <= 0)
		{
			Lobby.Instance.AdGift[0].text = "ADGIFT";
			Lobby.Instance.AdGift[1].text = "ADGIFT";
		}
		else
		{
			// For 3725 seconds, hour is 1 and min is (3725 % 3600) / 60 = 2, giving "01:02";
			// leftover seconds are dropped.
			int hour = sec / 60 / 60;
			int min = (sec % 3600) / 60;
			Lobby.Instance.AdGift[0].text =  hour.ToString("00:") + min.ToString("00");
			Lobby.Instance.AdGift[1].text =  hour.ToString("00:") + min.ToString("00");
		}
	}

	IEnumerator updateRemain ()
	{
		while(true)
		{
			if(Lobby.Instance != null)
				SetRemainTime(GetRemainADTimeSEC());
			yield return new WaitForSeconds(1);
		}
	}

}
