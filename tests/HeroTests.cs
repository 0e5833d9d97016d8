using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Issues 12 and 13 through the stage scene: level-up choices, a skill's gates, damage and resistances, death and
// the ad replay, clear and the next stage, leaving for the lobby, pause and vibration.
public class HeroTests : IDisposable
{
	PlayerControl hero;
	GameData data;

	public HeroTests()
	{
		Settings.DataDir = Path.Combine(Path.GetTempPath(), "hero-" + Guid.NewGuid().ToString("N"));
		Settings.Language = SystemLanguage.English;
		GamePlayer.Boot("NewGame");
		GamePlayer.Exec("wait 0.1");
		hero = PlayerControl.instance;
		data = InGameData.instance.data;
	}

	public void Dispose() { LobbyPlay.End(); }

	[Fact]
	public void ALevelUpOffersThreeChoicesAndTheConfirmedOneApplies()
	{
		hero.AddExp(hero.NextExp);
		Assert.Equal(2, hero.BasicLevel);
		Assert.Equal(0f, Time.timeScale);
		string[] shown = GamePlayer.Show().Split('\n');
		string buttons = Array.Find(shown, l => l.StartsWith("buttons:"));
		string[] choices = Array.FindAll(buttons.Split(' '), b => b.EndsWith("SkillUP"));
		Assert.Equal(3, choices.Length);
		Assert.Equal(3, new HashSet<string>(choices).Count);

		// each basic choice names the level it raises
		string choice = choices[0];
		string level = choice.Replace("SkillUP", "Level").Replace("Power", "Attack").Replace("AntiSlowLevel", "AntiSlowEffectLevel");
		GamePlayer.Exec("click " + choice);
		GamePlayer.Exec("click Button2Ok");
		Assert.Equal(1, (int)typeof(PlayerControl).GetField(level).GetValue(hero));
		GamePlayer.Exec("wait 0.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("SkillUP", GamePlayer.Show());
	}

	[Fact]
	public void HealingNeedsTheSkillAFullGaugeAndItsCooldownOver()
	{
		Assert.Contains("does not take clicks now", GamePlayer.Exec("click Healing"));
		hero.HealingLevel = 1;
		LevelUPManager.instance.RenewSKillButton();
		hero.AtomicNumber = 99f;
		GamePlayer.Exec("click Healing");
		Assert.Equal(99f, hero.AtomicNumber);

		hero.HP = 10f;
		hero.AtomicNumber = 100f;
		GamePlayer.Exec("click Healing");
		Assert.Equal(0f, hero.AtomicNumber);
		Assert.Equal(10f + hero.MaxHP / (PlayerValues.instance.HealingDefaultValue + PlayerValues.instance.HealingLevelUP), hero.HP, 3);

		hero.AtomicNumber = 100f;
		GamePlayer.Exec("click Healing");
		Assert.Equal(100f, hero.AtomicNumber);
		hero.itemState = Item.TYPE.Unbeatable;
		GamePlayer.Exec("wait 10");
		hero.AtomicNumber = 100f;
		GamePlayer.Exec("click Healing");
		Assert.Equal(0f, hero.AtomicNumber);
	}

	[Fact]
	public void HitsTakeTheShieldFirstAndResistancesCutPoisonAndSlow()
	{
		hero.HPRecover = 0f;
		hero.ShieldUP();
		float hp = hero.HP;
		hero.AddDamage(25f);
		Assert.Equal(hp, hero.HP);
		hero.AddDamage(10f);
		Assert.Equal(hp - 5f, hero.HP);
		hero.itemState = Item.TYPE.Unbeatable;
		hero.AddDamage(50f);
		Assert.Equal(hp - 5f, hero.HP);
		hero.itemState = Item.TYPE.None;

		// half the poison, half the slow
		hero.AntiPoisionLevel = 5;
		hero.AntiSlowEffectLevel = 5;
		hero.AddSPDamage(10f, 1f, 2f);
		Vector3 start = hero.transform.position;
		GamePlayer.Exec("touch 250 180");
		GamePlayer.Exec("wait 0.5");
		float slowed = (hero.transform.position - start).magnitude;
		GamePlayer.Exec("wait 0.6");
		start = hero.transform.position;
		GamePlayer.Exec("wait 0.5");
		GamePlayer.Exec("release");
		Assert.Equal(hp - 10f, hero.HP, 1);
		Assert.Equal(hero.speed * 0.5f, (hero.transform.position - start).magnitude, 1);
		Assert.Equal(hero.speed * 0.25f, slowed, 1);
	}

	[Fact]
	public void DeathOpensTheFailPopupTheAdRevivesOnceAndTheLobbyGetsHalfTheGold()
	{
		InGameData.instance.earnGold = 100f;
		hero.AddDamage(10000f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("label FailStageLabelGold: Earn : 100-> 50", GamePlayer.Show());
		GamePlayer.Exec("click ADReplay");
		GamePlayer.Exec("wait 0.5");
		Assert.Equal(hero.MaxHP, hero.HP);
		Assert.True(data.replay);
		Assert.Equal(100f, InGameData.instance.earnGold);
		Assert.Equal(1f, Time.timeScale);

		hero.AddDamage(10000f);
		Assert.Contains("no active object ADReplay", GamePlayer.Exec("click ADReplay"));
		GamePlayer.Exec("click GoLobby");
		Assert.Equal(50f, data.Gold);
		GamePlayer.Exec("wait 1.2");
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.False(data.replay);
	}

	[Fact]
	public void AClearBanksTheGoldAndTheNextStageKeepsTheHerosValues()
	{
		InGameData.instance.earnGold = 70f;
		LevelUPManager.instance.HPSkillUP();
		LevelUPManager.instance.ShieldSkillUP();
		LevelUPManager.instance.PowerSkillUP();
		float maxHP = hero.MaxHP, speed = hero.speed, damage = hero.Weapon.fDamage;

		PopupManager.Instance.OpenGameClear();
		Assert.Contains("label EndStageLabelGold: Earn : 70", GamePlayer.Show());
		GamePlayer.Exec("click NextStage");
		// the gold and the NORMAL map's day (500) and normal (3000) mission rewards
		Assert.Equal(3570f, data.Gold);
		GamePlayer.Exec("wait 1.2");
		Assert.Equal(10, data.stageLevel);
		PlayerControl next = PlayerControl.instance;
		Assert.NotSame(hero, next);
		GamePlayer.Exec("wait 0.2");
		Assert.Equal(maxHP, next.MaxHP);
		Assert.Equal(speed, next.speed);
		Assert.Equal(damage, next.Weapon.fDamage);
		Assert.Equal(1, next.ShieldLevel);
		Assert.Equal(1, next.Weapon.sizeLevel);
		Assert.Contains("buttons: Shield Atomic", GamePlayer.Show());
	}

	[Fact]
	public void HomeBanksTheRunsGoldAndLoadsTheLobby()
	{
		InGameData.instance.earnGold = 120f;
		GamePlayer.Exec("click IconLobby");
		Assert.Equal(0f, Time.timeScale);
		GamePlayer.Exec("click Button2Ok");
		Assert.Equal(120f, data.Gold);
		Assert.Equal(120f, data.totalEarnMoney);
		Assert.Equal(0f, InGameData.instance.earnGold);
		GamePlayer.Exec("wait 1.2");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void PauseStopsTimeUntilClosedAndVibrationFollowsItsSwitch()
	{
		GamePlayer.Exec("click OpenPause");
		Assert.Equal(0f, Time.timeScale);
		GamePlayer.Exec("click CloseAllPopup");
		Assert.Equal(1f, Time.timeScale);

		Assert.Contains("Vibrate", Capture(() => hero.AddDamage(1f)));
		GamePlayer.Exec("click ChangeVib");
		Assert.Contains("label VibState: Vibration OFF", GamePlayer.Show());
		Assert.Equal(0, PlayerPrefs.GetInt("Vibrate", 1));
		Assert.DoesNotContain("Vibrate", Capture(() => hero.AddDamage(1f)));
	}

	static string Capture(Action action)
	{
		string log = "";
		Action<string> sink = Engine.Log;
		Engine.Log = s => log += s + "\n";
		try { action(); }
		finally { Engine.Log = sink; }
		return log;
	}
}
