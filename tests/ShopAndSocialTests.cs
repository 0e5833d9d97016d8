/*
 * Plays the lobby's gold shop, the ad gift, the ad replay and the Facebook flows end to end
 * through GamePlayer commands, then checks gold, saved prefs and on-screen labels. Fresh saved
 * data is created for each test. Reward timers are read back as tick counts in PlayerPrefs and
 * checked against DateTime.Now with a one-minute allowance. Paid purchases swap in PaidStore, a
 * test-only store that passes every purchase straight to the listener. FBUtil's JSON readers are
 * also tested directly on small inputs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Issues 7 and 8: the gold shop on the billing stand-in, the ad gift and its refill, the offline ad replay,
// and the Facebook link, invite, feed and share flows through the lobby.
public class ShopAndSocialTests : IDisposable
{
	public ShopAndSocialTests() { LobbyPlay.NewData(); }

	public void Dispose()
	{
		LobbyPlay.End();
	}

	static GameData Data { get { return InGameData.instance.data; } }

	/// <summary>
	/// The click must find an active object by that name. A one-second wait then lets the popups
	/// and callbacks the click starts finish, and both outputs are returned for checks.
	/// </summary>
	static string Click(string name)
	{
		string said = GamePlayer.Exec("click " + name);
		Assert.DoesNotContain("no active object", said);
		return said + GamePlayer.Exec("wait 1");
	}

	[Fact]
	public void AnUnpaidPurchaseFailsAndAddsNoGold()
	{
		GamePlayer.Boot("Lobby");
		Data.Gold = 50;
		Click("OpenShop");
		string said = Click("IAP1");
		Assert.Contains("PaymentDeclined", said);
		string s = GamePlayer.Show();
		Assert.Contains("label Title: OnPurchaseFailed", s);
		// The waiting spinner must be gone after a failure, not left covering the lobby.
		Assert.DoesNotContain("waiting...", s);
		Assert.Equal(50f, Data.Gold);
		// A declined payment must not count toward total earnings either.
		Assert.Equal(0, Data.totalEarnMoney);
	}

	[Fact]
	public void APaidPurchaseAddsItsGoldCountsItAndSaves()
	{
		GamePlayer.Boot("Lobby");
		// The store swap must come after the lobby boots, because Open looks up the lobby's
		// UnityIAP object.
		PaidStore.Open();
		Click("OpenShop");
		Assert.Contains("ProcessPurchase: PASS. Product: 'Item_2'", Click("IAP2"));
		Assert.Equal(30000f, Data.Gold);
		Assert.Equal(30000, Data.totalEarnMoney);
		Assert.Contains("label Gold: 30000", GamePlayer.Show());
		Assert.DoesNotContain("waiting...", GamePlayer.Show());

		// The reboot checks that the purchased gold was saved.
		GamePlayer.Boot("Lobby");
		Assert.Equal(30000f, Data.Gold);
	}

	[Fact]
	public void TheAdGiftPaysOnceThenWaitsFiveHours()
	{
		GamePlayer.Boot("Lobby");
		Click("OpenADGift");
		// 18000 s is five hours, the delay of the refill notification.
		string said = Click("Button2Ok");
		Assert.Contains("Ads: an ad was shown", said);
		Assert.Contains("Notifications: #", said);
		Assert.Contains("scheduled in 18000 s", said);
		Assert.InRange(Data.Gold, 200f, 499f);
		Assert.Contains("label Content: " + Data.Gold + "Got golds!", GamePlayer.Show());
		// The next-gift time is stored as a tick count string, and it must lie between five hours
		// minus a minute and five hours from now.
		long next = long.Parse(PlayerPrefs.GetString("nextADticks", "0"));
		Assert.InRange(next - DateTime.Now.Ticks, TimeSpan.FromHours(5).Ticks - TimeSpan.FromMinutes(1).Ticks, TimeSpan.FromHours(5).Ticks);
		// Read a moment after the gift, the countdown shows 04:59.
		Assert.Contains("label AdGift: 04:59", GamePlayer.Show());

		// not refilled: the gift button opens nothing
		Click("Button1Ok");
		// The popup opened by the gift button clones Button2, so its absence means nothing opened.
		Click("OpenADGift");
		Assert.DoesNotContain("Button2(Clone)", GamePlayer.Show());

		// refilled (the time has passed, as on a later start): it opens again
		PlayerPrefs.SetString("nextADticks", DateTime.Now.AddMinutes(-1).Ticks.ToString());
		GamePlayer.Boot("Lobby");
		Assert.Contains("label AdGift: ADGIFT", GamePlayer.Show());
		Click("OpenADGift");
		Assert.Contains("Button2(Clone)", GamePlayer.Show());
	}

	[Fact]
	public void OfflineTheAdReplayExplainsInsteadOfShowingAnAd()
	{
		GamePlayer.Boot("Lobby");
		// The replay is triggered by sending a message to the UnityAD object, not by a click. No
		// "Ads:" line means no ad was attempted.
		string said = GamePlayer.Exec("send UnityAD ShowADReplay") + GamePlayer.Exec("wait 1");
		Assert.DoesNotContain("Ads:", said);
		Assert.Contains("label Content: Advertisment can be watched where the Internet is available.", GamePlayer.Show());
	}

	[Fact]
	public void LinkingFacebookOpensTheSocialPopupWithTheProfileAndFriends()
	{
		GamePlayer.Boot("Lobby");
		Click("OpenSocialsService");
		Assert.Contains("label Content: You may logon Facebook", GamePlayer.Show());
		Assert.Contains("Facebook: logged in as Alex Kim", Click("Button2Ok"));
		Assert.Contains("SocialsService(Clone)", GamePlayer.Show());
		Assert.DoesNotContain("waiting...", GamePlayer.Show());
		FBManager fb = FBManager.instance;
		Assert.Equal("Alex Kim", fb.mMyName);
		Assert.Equal("100000000000001", fb.mMyID);
		Assert.Equal("https://example.com/fb/100000000000001.jpg", fb.mMyPictureURL);
		Assert.Equal(new[] { "Bora Lee", "Chris Park", "Dana Choi" }, fb.mFriends.ConvertAll(f => f.Name));
		// The FaceBook pref set to 1 marks the account as linked, which is why a later start skips
		// the login popup.
		Assert.Equal(1, PlayerPrefs.GetInt("FaceBook", 0));

		// linked: on a later start the popup opens at once
		GamePlayer.Boot("Lobby");
		Click("OpenSocialsService");
		Assert.Contains("SocialsService(Clone)", GamePlayer.Show());
	}

	[Fact]
	public void InviteAndFeedRewardOnceThenShowTheTenDayWait()
	{
		// Setting the pref first treats Facebook as already linked, so the social popup opens
		// without logging in.
		PlayerPrefs.SetInt("FaceBook", 1);
		GamePlayer.Boot("Lobby");
		Click("OpenSocialsService");
		Assert.Contains("Facebook: app request sent", Click("CallInviteFriend"));
		Assert.Contains("label Content: 100 gold rewarded", GamePlayer.Show());
		Assert.Equal(100f, Data.Gold);
		long next = long.Parse(PlayerPrefs.GetString("InviteNextTime", "0"));
		// The invite cooldown is ten days, checked with a one-minute allowance.
		Assert.InRange(next - DateTime.Now.Ticks, TimeSpan.FromDays(10).Ticks - TimeSpan.FromMinutes(1).Ticks, TimeSpan.FromDays(10).Ticks);
		Click("Button1Ok");
		// During the cooldown no Facebook request is sent, and the label shows the remaining time
		// as 239:59, just under 240 hours.
		Assert.DoesNotContain("Facebook:", Click("CallInviteFriend"));
		Assert.Contains("label Content: 239:59", GamePlayer.Show());
		Assert.Equal(100f, Data.Gold);

		Click("Button1Ok");
		Assert.Contains("Facebook: feed post", Click("FeedShare"));
		// The feed post pays its own 100 gold, separate from the invite's timer, then shows the
		// same ten-day wait.
		Assert.Equal(200f, Data.Gold);
		Click("Button1Ok");
		Click("FeedShare");
		Assert.Contains("label Content: 239:59", GamePlayer.Show());

		Click("Button1Ok");
		Assert.Contains("Facebook: link shared", Click("ShareGameInfo"));
		Assert.Contains("label Title: Success - Check log for details", GamePlayer.Show());
		// Sharing shows a success title but pays no gold.
		Assert.Equal(200f, Data.Gold);
	}

	[Fact]
	public void FBUtilReadsTheGraphAnswers()
	{
		// The log is silenced because the parsers log while reading.
		Engine.Log = s => { };
		Assert.Equal("Ann", FBUtil.DeserializeJSONProfileName("{\"id\":\"7\",\"name\":\"Ann\"}"));
		Assert.Equal("7", FBUtil.DeserializeJSONProfileID("{\"id\":\"7\",\"name\":\"Ann\"}"));
		// A missing key gives null rather than throwing.
		Assert.Null(FBUtil.DeserializeJSONProfileName("{\"id\":\"7\"}"));
		Assert.Equal("http://p/7.jpg", FBUtil.DeserializeJSONPictureURL("{\"picture\":{\"data\":{\"height\":80,\"url\":\"http://p/7.jpg\"}},\"id\":\"7\"}"));
		Assert.Null(FBUtil.DeserializeJSONPictureURL("{\"id\":\"7\"}"));

		List<FriendInfo> friends;
		FBUtil.DeserializeJSONFriends("{\"friends\":{\"data\":[{\"id\":\"8\",\"name\":\"Bo\",\"picture\":{\"data\":{\"url\":\"http://p/8.jpg\"}}}],"
			+ "\"summary\":{\"total_count\":1}},\"id\":\"7\"}", out friends);
		FriendInfo bo = Assert.Single(friends);
		// A parsed friend has UseApp false and AbleInvite true.
		Assert.Equal(("8", "Bo", "http://p/8.jpg", false, true), (bo.ID, bo.Name, bo.FaceUrl, bo.UseApp, bo.AbleInvite));
		FBUtil.DeserializeJSONFriends("{\"id\":\"7\"}", out friends);
		// JSON without a friends list gives an empty list, not null.
		Assert.Empty(friends);
	}

	// The billing stand-in answers unpaid; here test code alone plays a store that takes the payment.
	sealed class PaidStore : IStoreController, IExtensionProvider
	{
		readonly IStoreListener listener;

		PaidStore(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public ProductCollection products { get; private set; }

		/// <summary>
		/// Each purchase is passed straight to the listener's ProcessPurchase, so it succeeds at
		/// once with no payment step.
		/// </summary>
		public void InitiatePurchase(Product product) { listener.ProcessPurchase(new PurchaseEventArgs(product)); }

		// Hands the lobby's UnityIAP this store in place of the one it was initialized with.
		public static void Open()
		{
			UnityIAP iap = (UnityIAP)UnityEngine.Object.FindObjectOfType(typeof(UnityIAP));
			// The controller sits in a private static field, read by reflection so the new store
			// keeps the same product collection.
			FieldInfo field = typeof(UnityIAP).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static);
			PaidStore store = new PaidStore(iap, ((IStoreController)field.GetValue(null)).products);
			// PaidStore serves as both the controller and the extension provider.
			iap.OnInitialized(store, store);
		}
	}
}
