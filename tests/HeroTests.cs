/*
 * Drives the stage scene the way a player would. The constructor boots "NewGame" into a fresh
 * temporary data folder and runs it for a tenth of a second. It then keeps the singleton hero and
 * the game data, which the tests write to directly. Each test mixes direct calls on the hero
 * (AddExp, AddDamage, field writes) with GamePlayer commands such as "click", "wait" and "touch".
 * It then reads the results back from GamePlayer.Show text, Time.timeScale and the hero's fields.
 * Dispose passes clean-up to LobbyPlay.End.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Issues 12 and 13 through the stage scene: level-up choices, a skill's gates, damage and resistances, death and
// the ad replay, clear and the next stage, leaving for the lobby, pause and vibration.
public class HeroTests : IDisposable
{
	/// <summary>
	/// Captured once after the boot; loading the next stage makes a different
	/// PlayerControl.instance, so code after a scene change must read the singleton again.
	/// </summary>
	PlayerControl hero;
	GameData data;

	public HeroTests()
	{
		// A unique folder per test instance keeps saved data from leaking between tests;
		// LobbyPlay.End deletes it.
		Settings.DataDir = Path.Combine(Path.GetTempPath(), "hero-" + Guid.NewGuid().ToString("N"));
		Settings.Language = SystemLanguage.English;
		GamePlayer.Boot("NewGame");
		// Letting the scene run briefly is what makes PlayerControl.instance and
		// InGameData.instance exist before they are read.
		GamePlayer.Exec("wait 0.1");
		hero = PlayerControl.instance;
		data = InGameData.instance.data;
	}

	public void Dispose() { LobbyPlay.End(); }

	[Fact]
	public void ALevelUpOffersThreeChoicesAndTheConfirmedOneApplies()
	{
		// Adding exactly NextExp crosses one threshold, taking level 1 to 2, and the level-up
		// popup stops time.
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
		// Turns a button name into a PlayerControl field name, e.g. "PowerSkillUP" → "PowerLevel"
		// → "AttackLevel", and "AntiSlowSkillUP" → "AntiSlowLevel" → "AntiSlowEffectLevel".
		string level = choice.Replace("SkillUP", "Level").Replace("Power", "Attack").Replace("AntiSlowLevel", "AntiSlowEffectLevel");
		GamePlayer.Exec("click " + choice);
		// The chosen level only applies once the choice is confirmed.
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
		// The skill buttons only take clicks after they are renewed for the new level.
		LevelUPManager.instance.RenewSKillButton();
		// One short of a full gauge, so the click must leave the gauge as it was.
		hero.AtomicNumber = 99f;
		GamePlayer.Exec("click Healing");
		Assert.Equal(99f, hero.AtomicNumber);

		hero.HP = 10f;
		hero.AtomicNumber = 100f;
		GamePlayer.Exec("click Healing");
		Assert.Equal(0f, hero.AtomicNumber);
		// The heal is MaxHP divided by the sum of the two values, to 3 places; if MaxHP were 100
		// and the sum 5, HP would go from 10 to 30.
		Assert.Equal(10f + hero.MaxHP / (PlayerValues.instance.HealingDefaultValue + PlayerValues.instance.HealingLevelUP), hero.HP, 3);

		hero.AtomicNumber = 100f;
		GamePlayer.Exec("click Healing");
		// A second full gauge straight after a heal is refused by the cooldown and is not spent.
		Assert.Equal(100f, hero.AtomicNumber);
		// Unbeatable keeps the hero alive through the 10 s that the test expects the cooldown to
		// have ended by.
		hero.itemState = Item.TYPE.Unbeatable;
		GamePlayer.Exec("wait 10");
		hero.AtomicNumber = 100f;
		GamePlayer.Exec("click Healing");
		Assert.Equal(0f, hero.AtomicNumber);
	}

	[Fact]
	public void TheOtherSkillsOnAFullGaugeSlowTimeChaseHitAllGrowShieldAndGoAtomic()
	{
		hero.TimeSlowLevel = hero.BoomerangLevel = hero.BigLevel = hero.AAttackLevel = hero.ShieldLevel = 1;
		LevelUPManager.instance.RenewSKillButton();
		// No regeneration, so HP moves only by the damage the test deals.
		hero.HPRecover = 0f;
		GamePlayer.Exec("wait 2");	// the first monsters are out
		Transform all = EnemyMaker.instance.InsMonsters.transform;
		// The list and the before array share indexes, so each monster is compared with its own
		// earlier HP.
		List<AIBase> monsters = Enumerable.Range(0, all.childCount).Select(i => all.GetChild(i).GetComponent<AIBase>()).ToList();
		float[] before = monsters.Select(m => m.Hp).ToArray();
		Assert.NotEmpty(before);
		Use("AllAttack");
		Assert.All(monsters, m => Assert.True(m.Hp < before[monsters.IndexOf(m)]));

		hero.AddDamage(40f);	// takes the first shield
		float hp = hero.HP;
		Use("Shield");
		// With the skill's shield up, a 10-point hit must not reach HP.
		hero.AddDamage(10f);
		Assert.Equal(hp, hero.HP);

		Use("Attack");
		GamePlayer.Exec("wait 0.1");
		Assert.Contains(hero.Weapon.Target.GetComponent<AIBase>(), monsters);
		// The Attack skill hands the ball one of the wave's monsters as its target and hides the
		// aiming line.
		Assert.False(hero.Weapon.Line.active);

		Use("Big");
		Assert.Equal(Item.TYPE.Unbeatable, hero.itemState);
		Assert.True(hero.transform.localScale.x > 1f);

		Use("TimeSlow");
		Assert.Equal(0.5f, Time.timeScale);
		Use("Atomic");
		Assert.True(hero.AtomicState);
	}

	/// <summary>
	/// Every skill needs a full gauge and spends it, so the gauge is refilled before each click.
	/// </summary>
	void Use(string skill)
	{
		hero.AtomicNumber = 100f;
		GamePlayer.Exec("click " + skill);
	}

	[Fact]
	public void HitsTakeTheShieldFirstAndResistancesCutPoisonAndSlow()
	{
		hero.HPRecover = 0f;
		hero.ShieldUP();
		float hp = hero.HP;
		// The shield takes 25 and then 5 of the next 10, so it held 30 before HP is touched.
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
		// Both resistances are at level 5.
		hero.AddSPDamage(10f, 1f, 2f);
		Vector3 start = hero.transform.position;
		GamePlayer.Exec("touch 250 180");
		GamePlayer.Exec("wait 0.5");
		// At full speed, half a second covers speed × 0.5; the asserted speed × 0.25 means the
		// hero ran at half speed while slowed.
		float slowed = (hero.transform.position - start).magnitude;
		// By 1.1 s the slow has worn off, so the next half second must cover the full speed × 0.5.
		GamePlayer.Exec("wait 0.6");
		start = hero.transform.position;
		GamePlayer.Exec("wait 0.5");
		GamePlayer.Exec("release");
		// The poison has done all its damage by now: 10 in total, checked to one decimal.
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
		// Dying halves the run's gold on the fail popup: 100 → 50.
		Assert.Contains("label FailStageLabelGold: Earn : 100-> 50", GamePlayer.Show());
		GamePlayer.Exec("click ADReplay");
		GamePlayer.Exec("wait 0.5");
		Assert.Equal(hero.MaxHP, hero.HP);
		Assert.True(data.replay);
		// The replay restores full HP and keeps the whole 100 gold of the run.
		Assert.Equal(100f, InGameData.instance.earnGold);
		Assert.Equal(1f, Time.timeScale);

		hero.AddDamage(10000f);
		// The ad replay is offered once per run; after the second death its button is gone.
		Assert.Contains("no active object ADReplay", GamePlayer.Exec("click ADReplay"));
		GamePlayer.Exec("click GoLobby");
		// Going to the lobby banks only the halved gold.
		Assert.Equal(50f, data.Gold);
		GamePlayer.Exec("wait 1.2");
		Assert.Equal("Lobby", Application.loadedLevelName);
		// The replay flag is cleared once the lobby is loaded.
		Assert.False(data.replay);
	}

	[Fact]
	public void AClearPaysTheIslandsMissionsOnceOpensTheNextAndTheNextStagePlaysOn()
	{
		// Starts from no achievements, so the check below sees only what this clear reports.
		Social.Achievements.Clear();
		InGameData.instance.earnGold = 70f;
		LevelUPManager.instance.HPSkillUP();
		LevelUPManager.instance.ShieldSkillUP();
		LevelUPManager.instance.PowerSkillUP();
		// Stats after three in-stage level-ups, to compare with the next stage's hero.
		float maxHP = hero.MaxHP, speed = hero.speed, damage = hero.Weapon.fDamage;

		PopupManager.Instance.OpenGameClear();	// Wildness's boss is down
		string shown = GamePlayer.Show();
		Assert.Contains("label EndStageLabelGold: Earn : 70", shown);
		Assert.Contains("label Title: Island of Wildness Complete", shown);
		// Stage 1 stays open, stage 2 opens and stage 3 stays shut.
		Assert.Equal(new[] { true, true, false }, data.bStages.Take(3));
		Assert.Equal(new[] { true, false }, data.bMission.Take(2));
		// Exactly one achievement is reported: that of normal mission 0.
		Assert.Equal(new[] { MissionChecker.instance.listNormalMission[0].gpsID }, Social.Achievements.Keys);
		// A second clear popup in the same run must not pay again; the gold is 70 + 100 + 1000 =
		// 1170, counted once.
		PopupManager.Instance.OpenGameClear();
		GamePlayer.Exec("click NextStage");
		// the gold and Wildness's day (100) and normal (1000) mission rewards, once
		Assert.Equal(1170f, data.Gold);
		GamePlayer.Exec("wait 1.2");
		Assert.Equal(10, data.stageLevel);
		PlayerControl next = PlayerControl.instance;
		Assert.NotSame(hero, next);
		// The new hero needs a moment to take over the carried upgrades before they are compared.
		GamePlayer.Exec("wait 0.2");
		Assert.Equal(maxHP, next.MaxHP);
		Assert.Equal(speed, next.speed);
		Assert.Equal(damage, next.Weapon.fDamage);
		Assert.Equal(1, next.ShieldLevel);
		Assert.Equal(1, next.Weapon.sizeLevel);
		Assert.Contains("buttons: Shield Atomic", GamePlayer.Show());

		// the next island goes on after a pause and a level-up
		GamePlayer.Exec("click OpenPause");
		GamePlayer.Exec("click CloseAllPopup");
		Assert.Equal(1f, Time.timeScale);
		next.AddExp(next.NextExp);
		Assert.Equal(0f, Time.timeScale);
		// Splitting on both spaces and newlines finds the first SkillUP button anywhere in the
		// shown text.
		GamePlayer.Exec("click " + Array.Find(GamePlayer.Show().Split(' ', '\n'), b => b.EndsWith("SkillUP")));
		GamePlayer.Exec("click Button2Ok");
		GamePlayer.Exec("wait 0.5");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RunningIntoACoinPicksItUp()
	{
		// A coin made at the hero's own position is picked up within 0.1 s for 1 gold.
		EffectManager.instance.MakeCoin(hero.transform.position);
		GamePlayer.Exec("wait 0.1");
		Assert.Equal(1f, InGameData.instance.earnGold);
		Assert.Contains("label Coin: 1", GamePlayer.Show());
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
		// The switch is stored in the "Vibrate" pref as 0; a missing pref reads as 1.
		Assert.Equal(0, PlayerPrefs.GetInt("Vibrate", 1));
		Assert.DoesNotContain("Vibrate", Capture(() => hero.AddDamage(1f)));
	}

	/// <summary>
	/// Swaps Engine.Log for a collector while the action runs, and the finally puts the old sink
	/// back even if the action throws.
	/// </summary>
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
