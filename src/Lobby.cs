/*
 * Drives the lobby scene: character selection and unlocking, stage setup, boost payment,
 * leaderboards, cloud save, a local notification and three gold purchases. Most buttons open
 * popups through PopupManager and write choices into InGameData.instance.data, which is saved
 * before a scene change or after gold moves. The first Lobby to start becomes the shared Instance
 * and refreshes the gold labels. It may show the day bonus once and then refreshes the labels
 * every half second. Leaderboard login and store purchases run in coroutines that show a waiting
 * popup and poll shared flags each frame.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using System.Collections;
using System.Collections.Generic;

public class Lobby : MonoBehaviour {



	public static Lobby Instance = null;

	public GameObject selectLabel;
	public GameObject upgradeBtn;
	public GameObject startBtn;
	public GameObject lockBtn;

	public GameObject fadeOut;

	public UILabel [] labelGold;

	public TweenAlpha WhiteOut;

	public GameObject PetShop;
	public GameObject [] PlayerLabels;
	public TweenAlpha tweenPLAlpha;
	public TweenPosition tweenPLPosition;

	public UILabel [] AdGift;

	/// <summary>
	/// Index of the character last passed to SelectCharacter; Buy unlocks this one.
	/// </summary>
	int selectID;

	/// <summary>
	/// Price set by CharacterBuyBtn and charged by Buy.
	/// </summary>
	int selectPrice;


	public UnityIAP iap;

	public void SetWhiteOut()
	{
		// Resetting before Play makes the tween replay from its start on each call instead of
		// staying at its end value.
		WhiteOut.enabled = true;
		WhiteOut.ResetToBeginning();
		WhiteOut.Play();
		WhiteOut.gameObject.active = true;
	}

	public void EndWhiteOut()
	{
		WhiteOut.gameObject.active = false;
	}

    public void RenewGold()
    {
		// Every label in the array shows the same gold total.
		for (int i =0; i<labelGold.Length; i++)
		{
		    labelGold[i].text = InGameData.instance.data.Gold.ToString();
		}
    }

	public void OnDestroy()
	{
		Instance = null;
	}

    void Start()
    {
		GoogleAnalyticsV4.instance.LogScreen("Lobby");
		// These speed and sleep settings are reset on every Start, even when another Lobby already
		// holds Instance.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Time.timeScale = 1;
		InGameData.resumeSpeed = 1;
		InGameData.defaultSpeed = 1;
		// Only the first Lobby becomes Instance and runs the startup coroutine; OnDestroy clears
		// Instance so the next lobby load can claim it.
		if (Instance == null)
        {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Instance = this;
            StartCoroutine(postStart());
        }
    }

    IEnumerator postStart()
    {
		// Waits a frame so other objects' Start methods have run before their data is read.
		yield return null;

        RenewGold();
        PlayerValues.instance.ReInit();
        yield return new WaitForSeconds(1f);
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{

			// The day bonus opens only while InGameData.instance.first is false and a network is
			// available, and then sets the flag, so it shows at most once while the flag stays
			// true.
			if (InGameData.instance.first)
			{

			}
			else
			{
				PopupManager.Instance.OpenDayBonus();
				InGameData.instance.first = true;
			}
	    }

		StartCoroutine(renewGold());
    }

	IEnumerator renewGold()
	{
		yield return null;

		// Runs until the behaviour is destroyed or deactivated, which stops its coroutines, so
		// gold changed elsewhere appears on the labels within half a second.
		while (true)
		{
	        yield return new WaitForSeconds(0.5f);

	        RenewGold();
    	}

	}

    void Update()
    {

    }

    public void OpenSaveGame()
    {
		// Without any network the save is skipped, with no message to the player.
		if (Application.internetReachability != NetworkReachability.NotReachable)
	  	{
		    PlayService.instance.SaveToCloud();
		}
    }

    public void OpenLoadGame()
    {
		if (Application.internetReachability != NetworkReachability.NotReachable)
	  	{
	    	PlayService.instance.LoadFromCloud();
		}

    }

	public void StartBtn()
	{
		PopupManager.Instance.OpenStageSelect();
	}

	public void OnFadeOut()
	{
		// Each selected boost costs 100 gold: power and charge selected give 200, and none
		// selected gives 0, so nothing is charged.
		float spent = 0;

		if (InGameData.instance.powerUP)
			spent += 100;

		if (InGameData.instance.recoveryUP)
			spent +=100;

		if (InGameData.instance.chargeUP)
			spent += 100;


		if ( InGameData.instance.data.Gold >= spent )
		{
			// Payment, the fade object and the save happen only when the full cost is covered;
			// otherwise no gold moves and a one-button popup opens.
			InGameData.instance.data.Gold -= spent;
			fadeOut.active = true;
			InGameData.instance.SaveData();

		}


		else
		{
			// 금돈이 부족합니다.
			PopupManager.Instance.Open1Button(Language.Instance.GetString(234),Language.Instance.GetString(235),Language.Instance.GetString(226));
		}
	}

	public void StageStart()
	{
		// Copies the boost flags onto the ready popup's toggles before the scene loads.
		PopupObjects.Instance.ReadyStageItemPower.value = InGameData.instance.powerUP;
		PopupObjects.Instance.ReadyStageItemRecovery.value = InGameData.instance.recoveryUP;
		PopupObjects.Instance.ReadyStageItemAtomic.value = InGameData.instance.chargeUP;

		// Clears the per-run earnings and the next-stage flag and saves, so the new scene reads
		// these values from stored data.
		InGameData.instance.earnGold = 0;
		InGameData.instance.data.nextStage = false;

		InGameData.instance.SaveData();

		// Loads the scene by name, which must match a scene included in the build.
		Application.LoadLevel("NewGame");
	}

	public void ReadyItem()
	{
		PopupManager.Instance.ClosePopup();
	}

	public void UpgradeBtn()
	{
		PopupManager.Instance.OpenUpgrade();


		// Syncs upgrade data after the popup opens and saves the result.
		UpgradeManager.instance.SyncData();
		InGameData.instance.SaveData();
	}

	public void CharacterBuyBtn()
	{
		// Every character costs the same 1000 gold here; the value waits in selectPrice until Buy
		// runs.
		selectPrice =  1000;
		// The "Buy" string is the name of the method below; keep the two in step when renaming.
		PopupManager.Instance.Open2Button(this, Language.Instance.GetString(228),
		                                  Language.Instance.GetString(229) + Language.Instance.GetString(230),
		                                  Language.Instance.GetString(231),
		                                  Language.Instance.GetString(227),
		                                  "Buy",CloseType.Self);

	}

	public void Buy( )
	{
		// Charges selectPrice for the character in selectID; if gold is short, nothing changes and
		// an error popup replaces the open ones.
		if(InGameData.instance.data.Gold >= selectPrice)
		{
			InGameData.instance.data.Gold -= selectPrice;
			// A true entry in bLock marks a character as owned, so the SelectCharacter call below
			// swaps the lock button for the start and upgrade buttons.
			InGameData.instance.data.bLock[selectID] = true;
			PopupManager.Instance.CloseAllPopup();
			SelectCharacter(selectID);

			SetWhiteOut();

			MissionChecker.instance.unlockPlayer();
			
			RenewGold();
			InGameData.instance.SaveData();
		}

		else
		{
			PopupManager.Instance.CloseAllPopup();
			PopupManager.Instance.Open1Button(Language.Instance.GetString(232),Language.Instance.GetString(233),Language.Instance.GetString(226));
		}
	}

	public void MoreGames()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio");
	}

	public void SelectCharacter(int address)
	{
		selectID = address;
		// The index is cast straight to PlayerControl.Type and also indexes bLock and
		// PlayerLabels, so it must line up with all three; an index outside either array throws.
		InGameData.instance.data.type = (PlayerControl.Type)address;

		if(InGameData.instance.data.bLock[address])
		{
			selectLabel.active = false;
			upgradeBtn.active = true;
			startBtn.active = true;
			lockBtn.active = false;
		}
		else
		{
			selectLabel.active = false;
			upgradeBtn.active = false;
			startBtn.active = false;
			lockBtn.active = true;
		}

		// Hides every player label, then shows only the chosen one and restarts both tweens from
		// the start so the label animates in again.
		for(int i=0;i<PlayerLabels.Length;i++)
		{
			PlayerLabels[i].active = false;
		}
		PlayerLabels[address].active = true;
		tweenPLAlpha.ResetToBeginning();
		tweenPLAlpha.Play();
		tweenPLAlpha.enabled = true;

		tweenPLPosition.ResetToBeginning();
		tweenPLPosition.Play();
		tweenPLPosition.enabled = true;
	}

	public void ClickPetShop()
	{
		// Only activates the pet shop object in this scene; GoPetShop instead loads the separate
		// Pets scene.
		PetShop.active = true;
	}

	public void GoPetShop()
	{
		Application.LoadLevel("Pets");
	}

	/// <summary>
	/// Each explanation button shows its own pair of localized strings in a one-button popup.
	/// </summary>
	public void OpenExplPladin()
	{
		PopupManager.Instance.Open1Button(Language.Instance.GetString(75), Language.Instance.GetString(76), Language.Instance.GetString(226));

	}

	public void OpenExplClown()
	{
		PopupManager.Instance.Open1Button(Language.Instance.GetString(77), Language.Instance.GetString(78), Language.Instance.GetString(226));
		
	}

	public void OpenExplBarbarian()
	{
		PopupManager.Instance.Open1Button(Language.Instance.GetString(79), Language.Instance.GetString(80), Language.Instance.GetString(226));
		
	}

	public void OpenExplViking()
	{
		PopupManager.Instance.Open1Button(Language.Instance.GetString(81), Language.Instance.GetString(82), Language.Instance.GetString(226));
		
	}

	public void OpenExplAlien()
	{
		PopupManager.Instance.Open1Button(Language.Instance.GetString(83), Language.Instance.GetString(84), Language.Instance.GetString(226));
		
	}


	public void Open1Stage()
	{
		PopupManager.Instance.ReadyStage(Language.Instance.GetString(85));
		PopupManager.Instance.OpenReadyStage();
		// Each numbered stage button sets a type and starting level pair, turns off infinity mode
		// and sets defaultSpeed to 1; the pairs run 0/0, 1/5, 2/10, 3/10, 4/15, 5/20, 6/25 for
		// stages 1 to 7.
		InGameData.instance.data.stageType = 0;
		InGameData.instance.data.stageLevel = 0;

		InGameData.instance.infinityMission = false;

		InGameData.defaultSpeed = 1;
	}

	public void Open2Stage()
	{
		PopupManager.Instance.ReadyStage(Language.Instance.GetString(86));
		PopupManager.Instance.OpenReadyStage();

		InGameData.instance.data.stageType = 1;
		InGameData.instance.data.stageLevel = 5;
		
		InGameData.instance.infinityMission = false;
		
		InGameData.defaultSpeed = 1;
	}

	public void Open3Stage()
	{
		PopupManager.Instance.ReadyStage(Language.Instance.GetString(87));
		PopupManager.Instance.OpenReadyStage();

		InGameData.instance.data.stageType = 2;
		InGameData.instance.data.stageLevel = 10;
		
		InGameData.instance.infinityMission = false;
		
		InGameData.defaultSpeed = 1;
	}

	public void Open4Stage()
	{
		PopupManager.Instance.ReadyStage(Language.Instance.GetString(88));
		PopupManager.Instance.OpenReadyStage();

		InGameData.instance.data.stageType = 3;
		InGameData.instance.data.stageLevel = 10;
		
		InGameData.instance.infinityMission = false;
		
		InGameData.defaultSpeed = 1f;
	}

	public void Open5Stage()
	{
		PopupManager.Instance.ReadyStage(Language.Instance.GetString(89));
		PopupManager.Instance.OpenReadyStage();

		InGameData.instance.data.stageType = 4;
		InGameData.instance.data.stageLevel = 15;
		
		InGameData.instance.infinityMission = false;
		
		InGameData.defaultSpeed = 1f;
	}

	public void Open6Stage()
	{
		PopupManager.Instance.ReadyStage(Language.Instance.GetString(90));
		PopupManager.Instance.OpenReadyStage();

		InGameData.instance.data.stageType = 5;
		InGameData.instance.data.stageLevel = 20;
		
		InGameData.instance.infinityMission = false;
		
		InGameData.defaultSpeed = 1f;
	}

	public void Open7Stage()
	{
		PopupManager.Instance.ReadyStage(Language.Instance.GetString(91));
		PopupManager.Instance.OpenReadyStage();

		InGameData.instance.data.stageType = 6;
		InGameData.instance.data.stageLevel = 25;
		
		InGameData.instance.infinityMission = false;
		
		InGameData.defaultSpeed = 1f;
	}

	public void Open8Stage()
	{
		PopupManager.Instance.ReadyStage(Language.Instance.GetString(92));
		PopupManager.Instance.OpenReadyStage();
		
		InGameData.instance.data.stageType = 0;
		InGameData.instance.data.stageLevel = 0;
		
		InGameData.instance.infinityMission = true;
		
		// Infinity mode reuses stage type 0, level 0 but runs 15 percent faster, and it is the
		// only stage button that also sets resumeSpeed.
		InGameData.defaultSpeed = 1.15f;
		InGameData.resumeSpeed = 1.15f;
	}

	public void OpenDayMission(GameObject obj)
	{
		// The object's name must be the mission's index as digits; int.Parse throws
		// FormatException otherwise, and the index must fall within listDayMission.
		int id = int.Parse(obj.name);

		PopupManager.Instance.Open1Button(Language.Instance.GetString(93), MissionChecker.instance.listDayMission[id].expl, Language.Instance.GetString(226));
	}

	public void OpenNormalMission(GameObject obj)
	{

		int id = int.Parse(obj.name);

		// Same naming rule as OpenDayMission, indexing listNormalMission.
		PopupManager.Instance.Open1Button(Language.Instance.GetString(93), MissionChecker.instance.listNormalMission[id].expl, Language.Instance.GetString(226));

	}

	public void OpenRank1()
	{
		// The coroutine treats the waiting popup being closed as a cancel.
		PopupManager.Instance.OpenWaiting(10);

		StartCoroutine(waitOpenRank1());
	}

	/// <summary>
	/// Polls every frame: once PlayService reports a login it opens the first leaderboard and
	/// closes the waiting popup; if the waiting popup is no longer active first, it stops without
	/// opening anything.
	/// </summary>
	IEnumerator waitOpenRank1()
	{
		yield return null;

		while(true)
		{
			if(PlayService.instance.bLogin)
			{
				break;
			}
			if(!PopupObjects.Instance.waiting.active)
			{
				yield break;
			}

			yield return null;
		}

		PlayService.instance.OpenLeaderBoard1();
		PopupManager.Instance.CloseWaiting();

	}

	/// <summary>
	/// OpenRank2 to OpenRank4 repeat OpenRank1, each opening its own leaderboard.
	/// </summary>
	public void OpenRank2()
	{
		PopupManager.Instance.OpenWaiting(10);
		
		StartCoroutine(waitOpenRank2());
	}
	
	IEnumerator waitOpenRank2()
	{
		yield return null;
		
		while(true)
		{
			if(PlayService.instance.bLogin)
			{
				break;
			}
			if(!PopupObjects.Instance.waiting.active)
			{
				yield break;
			}
			
			yield return null;
		}
		
		PlayService.instance.OpenLeaderBoard2();
		PopupManager.Instance.CloseWaiting();
		
	}

	public void OpenRank3()
	{
		PopupManager.Instance.OpenWaiting(10);
		
		StartCoroutine(waitOpenRank3());
	}
	
	IEnumerator waitOpenRank3()
	{
		yield return null;
		
		while(true)
		{
			if(PlayService.instance.bLogin)
			{
				break;
			}
			if(!PopupObjects.Instance.waiting.active)
			{
				yield break;
			}
			
			yield return null;
		}
		
		PlayService.instance.OpenLeaderBoard3();
		PopupManager.Instance.CloseWaiting();
		
	}

	public void OpenRank4()
	{
		PopupManager.Instance.OpenWaiting(10);
		
		StartCoroutine(waitOpenRank4());
	}
	
	IEnumerator waitOpenRank4()
	{
		yield return null;
		
		while(true)
		{
			if(PlayService.instance.bLogin)
			{
				break;
			}
			if(!PopupObjects.Instance.waiting.active)
			{
				yield break;
			}
			
			yield return null;
		}
		
		PlayService.instance.OpenLeaderBoard4();
		PopupManager.Instance.CloseWaiting();
	
	}



	 public void ScheduleNotification (  long _fireAfterSec )
    {

		// The user info carries a single "data" entry.
		IDictionary _userInfo = new Dictionary<string,string> { { "data", "custom data" } };

        CrossPlatformNotification.iOSSpecificProperties _iOSProperties   = new CrossPlatformNotification.iOSSpecificProperties();
        _iOSProperties.HasAction	  = true;
        _iOSProperties.AlertAction = "alert action";

		CrossPlatformNotification.AndroidSpecificProperties _androidProperties = new CrossPlatformNotification.AndroidSpecificProperties ();
		_androidProperties.ContentTitle = Language.Instance.GetString(282);
		_androidProperties.TickerText = Language.Instance.GetString(283);
		_androidProperties.LargeIcon = "NativePlugins.png";
		

		CrossPlatformNotification _notification	= new CrossPlatformNotification();
		_notification.AlertBody   		 = Language.Instance.GetString(283);
		// Fires _fireAfterSec seconds after the device's current local time, and only once because
		// RepeatInterval is NONE; for example 3600 fires one hour after the call.
		_notification.FireDate        	 = System.DateTime.Now.AddSeconds( _fireAfterSec );
		_notification.RepeatInterval  	 = eNotificationRepeatInterval.NONE;
		_notification.SoundName 		 = "Notification.mp3";
		_notification.UserInfo		  	 = _userInfo;
		_notification.iOSProperties      = _iOSProperties;
		_notification.AndroidProperties  = _androidProperties;
		
		// Clearing shown notifications and cancelling all scheduled ones first leaves this as the
		// only pending local notification set through the plugin.
		NPBinding.NotificationService.ClearNotifications();
		NPBinding.NotificationService.CancelAllLocalNotification();
		NPBinding.NotificationService.ScheduleLocalNotification( _notification );


    }
    #region Notification Callbacks
    private void DidLaunchWithLocalNotificationEvent (CrossPlatformNotification _notification)
    {

    }  
    
   
    private void DidLaunchWithRemoteNotificationEvent (CrossPlatformNotification _notification)
    {
     
    }  
    
   
    private void DidReceiveLocalNotificationEvent (CrossPlatformNotification _notification)
    {
      
    }  
    
  
    private void DidReceiveRemoteNotificationEvent (CrossPlatformNotification _notification)
    {
      
    }  
    
   
    private void DidFinishRegisterForRemoteNotificationEvent (string _deviceToken, string _error)
    {
 
    }    
    #endregion
	#region Unity Methods

	/// <summary>
	/// Subscribes here and unsubscribes the same handlers in OnDisable, so the static events keep
	/// no reference to a disabled or destroyed lobby.
	/// </summary>
	protected void OnEnable ()
	{   		
								
		// Register for call backs 
		NotificationService.DidFinishRegisterForRemoteNotificationEvent		+= DidFinishRegisterForRemoteNotificationEvent;
		NotificationService.DidLaunchWithLocalNotificationEvent				+= DidLaunchWithLocalNotificationEvent;
		NotificationService.DidLaunchWithRemoteNotificationEvent			+= DidLaunchWithRemoteNotificationEvent;
		NotificationService.DidReceiveLocalNotificationEvent 				+= DidReceiveLocalNotificationEvent;
		NotificationService.DidReceiveRemoteNotificationEvent 				+= DidReceiveRemoteNotificationEvent;
	
	}
	

	protected void OnDisable ()
	{	
								
		// Un-Register call backs 
		NotificationService.DidFinishRegisterForRemoteNotificationEvent		-= DidFinishRegisterForRemoteNotificationEvent;
		NotificationService.DidLaunchWithLocalNotificationEvent				-= DidLaunchWithLocalNotificationEvent;
		NotificationService.DidLaunchWithRemoteNotificationEvent			-= DidLaunchWithRemoteNotificationEvent;
		NotificationService.DidReceiveLocalNotificationEvent				-= DidReceiveLocalNotificationEvent;
		NotificationService.DidReceiveRemoteNotificationEvent				-= DidReceiveRemoteNotificationEvent;		
	
	}
	#endregion


	public void IAP1()
	{
		// The waiting popup gets 60 while the store purchase runs.
		PopupManager.Instance.OpenWaiting(60);
		StartCoroutine(waitIAP1());
	}
	
	IEnumerator waitIAP1()
	{
		// The half-second delay comes before the flags are reset and the store purchase starts.
		yield return new WaitForSeconds(0.5f);
		
		// UnityIAP.IAP and IAPFail are static flags shared by all three purchase coroutines;
		// resetting them before each purchase stops an earlier result from being read as this one.
		UnityIAP.IAP = false;
		UnityIAP.IAPFail = false;
		
		iap.Buy1();
		
		// Polls once per frame until IAP turns true: with IAPFail false it credits 10000 gold;
		// with IAPFail true it leaves without changes.
		while (true) {
			yield return null;
			
			if (UnityIAP.IAP && !UnityIAP.IAPFail)
			{
				// Gold is saved locally before the popup and label update, then the same amount is
				// reported to MissionChecker.
				InGameData.instance.data.Gold += 10000;
				InGameData.instance.SaveData();
				
				PopupManager.Instance.Open0Button(Language.Instance.GetString(236), Language.Instance.GetString(237), 3);
				
				RenewGold();
				
				MissionChecker.instance.earnGold(10000);
				
				
				
				break;
			}
			else if (UnityIAP.IAP && UnityIAP.IAPFail)
			{
				break;
			}
		}
		
		// Both outcomes close the waiting popup and then try a cloud save, which OpenSaveGame
		// skips without a network.
		PopupManager.Instance.CloseWaiting();
		
		OpenSaveGame();
		
	}
	
	/// <summary>
	/// IAP2 and IAP3 follow IAP1 step for step, crediting 30000 and 100000 gold through Buy2 and
	/// Buy3.
	/// </summary>
	public void IAP2()
	{
		PopupManager.Instance.OpenWaiting(60);
		StartCoroutine(waitIAP2());
	}
	
	IEnumerator waitIAP2()
	{
		yield return new WaitForSeconds(0.5f);
		
		UnityIAP.IAP = false;
		UnityIAP.IAPFail = false;
		
		iap.Buy2();
		
		while (true) {
			yield return null;
			
			if (UnityIAP.IAP && !UnityIAP.IAPFail)
			{
				InGameData.instance.data.Gold += 30000;
				InGameData.instance.SaveData();
				
				PopupManager.Instance.Open0Button(Language.Instance.GetString(236), Language.Instance.GetString(238), 3);
				
				RenewGold();
				
				MissionChecker.instance.earnGold(30000);
				
				break;
			}
			else if (UnityIAP.IAP && UnityIAP.IAPFail)
			{
				break;
			}
		}
		
		PopupManager.Instance.CloseWaiting();
		
		OpenSaveGame();
		
	}
	
	public void IAP3()
	{
		PopupManager.Instance.OpenWaiting(60);
		StartCoroutine(waitIAP3());
	}
	
	IEnumerator waitIAP3()
	{
		yield return new WaitForSeconds(0.5f);
		
		UnityIAP.IAP = false;
		UnityIAP.IAPFail = false;
		
		iap.Buy3();
		
		while (true) {
			yield return null;
			
			if (UnityIAP.IAP && !UnityIAP.IAPFail)
			{

				InGameData.instance.data.Gold += 100000;
				InGameData.instance.SaveData();
				
				PopupManager.Instance.Open0Button(Language.Instance.GetString(236), Language.Instance.GetString(239), 3);
				
				RenewGold();
				
				MissionChecker.instance.earnGold(100000);
				
				break;
			}
			else if (UnityIAP.IAP && UnityIAP.IAPFail)
			{
				break;
			}
		}
		
		PopupManager.Instance.CloseWaiting();
		
		OpenSaveGame();
		
	}
}
