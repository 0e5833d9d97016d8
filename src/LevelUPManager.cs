/*
 * Shows a two-button confirmation popup that previews what the next level of a chosen skill would
 * change, and applies that level through the matching handler below. LevelUP reads current levels
 * and stats from PlayerControl and tuning values from PlayerValues, and builds localized text
 * through Language. It then gives PopupManager this component plus a handler name that matches one
 * of the ...SkillUP methods here. Each handler raises the skill on PlayerControl, closes the
 * level-up popup and all other popups, then reports the new level to analytics. RenewSKillButton
 * separately enables the HUD buttons of active skills that have at least one level.
 */
using UnityEngine;

public class LevelUPManager : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to run Start; OnDestroy sets it back to null.
	/// </summary>
	public static LevelUPManager instance;

	void Start()
	{
		// Only the first instance registers; a later one stays in the scene but cannot be reached
		// through instance.
		if(instance == null) instance = this;
	}
	public void OnDestroy()
	{
		instance = null;
	}
	/// <summary>
	/// Builds the popup in two passes. The first switch picks the skill label and level text for
	/// the eight skills that can sit at level 0. The second switch computes the before and after
	/// values for the type and opens the popup. A type with no case in the second switch opens no
	/// popup.
	/// </summary>
	public void LevelUP(LevelUPType type)
	{
		// Defaults kept when the first switch has no case for the type; the later cases for those
		// types put their own next level number in the title instead of changeText.
		string skillname = Language.Instance.GetString(157);
		string changeText = "Lv 1";
		switch(type)
		{
		case LevelUPType.ALLATTACK :
			// Level 0 means the skill is not learned yet: the label switches to string 158 and the
			// level text stays "Lv 1". Otherwise, with level 2, changeText becomes "Lv 2 -> Lv 3".
			if(PlayerControl.instance.AAttackLevel == 0)
				skillname = Language.Instance.GetString(158);
			else
				changeText = "Lv " + PlayerControl.instance.AAttackLevel + " -> Lv " + (PlayerControl.instance.AAttackLevel + 1);
			break;
		case LevelUPType.ATOMIC :
			if(PlayerControl.instance.AtomicLevel == 0)
				skillname = Language.Instance.GetString(158);
			else
				changeText = "Lv " + PlayerControl.instance.AtomicLevel + " -> Lv " + (PlayerControl.instance.AtomicLevel + 1);
			break;
		case LevelUPType.BOOMERANG :
			if(PlayerControl.instance.BoomerangLevel == 0)
				skillname = Language.Instance.GetString(158);
			else
				changeText = "Lv " + PlayerControl.instance.BoomerangLevel + " -> Lv " + (PlayerControl.instance.BoomerangLevel + 1);
			break;
		case LevelUPType.GREATEMODE :
			if(PlayerControl.instance.BigLevel == 0)
				skillname = Language.Instance.GetString(158);
			else
				changeText = "Lv " + PlayerControl.instance.BigLevel + " -> Lv " + (PlayerControl.instance.BigLevel + 1);
			break;
		case LevelUPType.SHIELD :
			if(PlayerControl.instance.ShieldLevel == 0)
				skillname = Language.Instance.GetString(158);
			else
				changeText = "Lv " + PlayerControl.instance.ShieldLevel + " -> Lv " + (PlayerControl.instance.ShieldLevel + 1);
			break;
		case LevelUPType.TIMESLOW :
			if(PlayerControl.instance.TimeSlowLevel == 0)
				skillname = Language.Instance.GetString(158);
			else
				changeText = "Lv " + PlayerControl.instance.TimeSlowLevel + " -> Lv " + (PlayerControl.instance.TimeSlowLevel + 1);
			break;
		case LevelUPType.HEALING :
			if(PlayerControl.instance.HealingLevel == 0)
				skillname = Language.Instance.GetString(158);
			else
				changeText = "Lv " + PlayerControl.instance.HealingLevel + " -> Lv " + (PlayerControl.instance.HealingLevel + 1);
			break;
		case LevelUPType.SLOW :
			if(PlayerControl.instance.SlowLevel == 0)
				skillname = Language.Instance.GetString(158);
			else
				changeText = "Lv " + PlayerControl.instance.SlowLevel + " -> Lv " + (PlayerControl.instance.SlowLevel + 1);
			break;

		}
		// Each case below passes the same strings 271 and 272 and CloseType.Self, and differs only
		// in the text and in the handler name given to Open2Button.
		switch(type)
		{
		case LevelUPType.ALLATTACK :
			// The multiplier grows linearly per level; with AllAttackLevelUP 0.25 and level 2 the
			// preview shows 1.50 -> 1.75.
			float beforeva = 1f + PlayerValues.instance.AllAttackLevelUP * (PlayerControl.instance.AAttackLevel);
			float afterva = 1f + PlayerValues.instance.AllAttackLevelUP * (PlayerControl.instance.AAttackLevel + 1);
			// An unlearned skill shows 0.00 as its current value instead of the formula's 1.00, so
			// at level 0 with the step above the text reads 0.00 -> 1.25.
			if(PlayerControl.instance.AAttackLevel == 0)beforeva = 0f;
			PopupManager.Instance.Open2Button(this, Language.Instance.GetString(159)+changeText , Language.Instance.GetString(160)+skillname+Language.Instance.GetString(161)+Language.Instance.GetString(162)+beforeva.ToString("0.00") + " -> " + afterva.ToString("0.00")+Language.Instance.GetString(292), Language.Instance.GetString(271), Language.Instance.GetString(272),"AllAttackSkillUP", CloseType.Self);
			break;
		case LevelUPType.ATOMIC :
			// Here the current value is read straight from AtomicLength and there is no level-0
			// override, so the preview shows the stored length even before the skill is learned.
			PopupManager.Instance.Open2Button(this, Language.Instance.GetString(163)+changeText, Language.Instance.GetString(164)+skillname+Language.Instance.GetString(165)+Language.Instance.GetString(166) + PlayerControl.instance.AtomicLength.ToString("0.00")  + " -> " + (PlayerControl.instance.AtomicLength + PlayerValues.instance.AtomicLevelUP).ToString("0.00")+Language.Instance.GetString(292), Language.Instance.GetString(271), Language.Instance.GetString(272),"AtomicSkillUP", CloseType.Self);
			break;
		case LevelUPType.BOOMERANG :
			// Duration is a base time plus a per-level step; with base 3, step 1 and level 0, the
			// before value is forced to 0 and the text reads 0Sec -> 4 Sec.
			float beforeva1 = PlayerValues.instance.BoomerangDefaultTime + PlayerValues.instance.BoomerangLevelUP * (PlayerControl.instance.BoomerangLevel);
			float afterva1 = PlayerValues.instance.BoomerangDefaultTime + PlayerValues.instance.BoomerangLevelUP * (PlayerControl.instance.BoomerangLevel + 1);
			if(PlayerControl.instance.BoomerangLevel == 0)beforeva1 = 0f;
			PopupManager.Instance.Open2Button(this, Language.Instance.GetString(168)+changeText, Language.Instance.GetString(169)+skillname+Language.Instance.GetString(167) + beforeva1.ToString() + "Sec" + " -> " + afterva1.ToString() + " Sec", Language.Instance.GetString(271), Language.Instance.GetString(272),"BoomerangSkillUP", CloseType.Self);
			break;
		case LevelUPType.GREATEMODE :
			// Same base-plus-step duration as the boomerang, driven by BigLevel; only the before
			// value is stored, and the after value is computed inline in the popup text.
			float beforeva2 = PlayerValues.instance.HugeModeDefaultTime + PlayerValues.instance.HugeModeLevelUP * (PlayerControl.instance.BigLevel);
			if(PlayerControl.instance.BigLevel == 0)beforeva2 = 0f;
			PopupManager.Instance.Open2Button(this, Language.Instance.GetString(171)+changeText, Language.Instance.GetString(172)+skillname+Language.Instance.GetString(173) + Language.Instance.GetString(167) + beforeva2.ToString() + " -> " + (PlayerValues.instance.HugeModeDefaultTime + PlayerValues.instance.HugeModeLevelUP * (PlayerControl.instance.BigLevel + 1)).ToString() + "Sec", Language.Instance.GetString(271), Language.Instance.GetString(272),"HugeModeSkillUP", CloseType.Self);
			break;
		case LevelUPType.HEALING :
			// The shown percentage is the reciprocal of base plus step times level, so it falls as
			// the level rises. Base 10, step 2 and level 1 give 1/12*100 = 8.33, printed as 008.33
			// by the 000.00 format; level 2 gives 007.14.
			float befores = 1f / (PlayerValues.instance.HealingDefaultValue + PlayerValues.instance.HealingLevelUP*(PlayerControl.instance.HealingLevel)) * 100f;
			float afters = 1f / (PlayerValues.instance.HealingDefaultValue + PlayerValues.instance.HealingLevelUP*(PlayerControl.instance.HealingLevel + 1)) * 100f;
			// At level 0 the before value is zeroed, so an unlearned skill shows 000.00 rather
			// than the base rate.
			if(PlayerControl.instance.HealingLevel == 0)befores = 0f;
			PopupManager.Instance.Open2Button(this, Language.Instance.GetString(174)+changeText, Language.Instance.GetString(175)+skillname+Language.Instance.GetString(176)+Language.Instance.GetString(177) + befores.ToString("000.00") + " -> " + afters.ToString("000.00") + "%", Language.Instance.GetString(271), Language.Instance.GetString(272),"HealingSkillUP", CloseType.Self);
			break;
		case LevelUPType.SHIELD :
			// Starts from the player's current MaxShield and adds one ShieldLevelUP per level, so
			// the preview depends on whatever MaxShield already holds.
			float beforeshield = PlayerControl.instance.MaxShield + PlayerValues.instance.ShieldLevelUP * (PlayerControl.instance.ShieldLevel);
			if(PlayerControl.instance.ShieldLevel == 0)beforeshield = 0f;
			PopupManager.Instance.Open2Button(this, Language.Instance.GetString(178)+changeText, Language.Instance.GetString(179)+skillname+Language.Instance.GetString(180)+Language.Instance.GetString(181) + beforeshield.ToString() + " -> " + (PlayerControl.instance.MaxShield + PlayerValues.instance.ShieldLevelUP * (PlayerControl.instance.ShieldLevel + 1)).ToString(), Language.Instance.GetString(271), Language.Instance.GetString(272),"ShieldSkillUP", CloseType.Self);
			break;
		case LevelUPType.TIMESLOW :
			// The time slow base comes from the per-character value for the player's type, not
			// from a single global default.
			PlayerValue pv2 = PlayerValues.instance.GetPlayerValue(PlayerControl.instance.type);
			float beforetime2 = pv2.TimeSlow + PlayerValues.instance.TimeSlowLevelUP*(PlayerControl.instance.TimeSlowLevel);
			float aftertime2 = pv2.TimeSlow + PlayerValues.instance.TimeSlowLevelUP*(PlayerControl.instance.TimeSlowLevel + 1);
			if(PlayerControl.instance.TimeSlowLevel == 0)beforetime2 = 0f;
			PopupManager.Instance.Open2Button(this, Language.Instance.GetString(182)+changeText, Language.Instance.GetString(183)+skillname+Language.Instance.GetString(184)+Language.Instance.GetString(167) + beforetime2.ToString() + " -> " + aftertime2.ToString() + "Sec", Language.Instance.GetString(271), Language.Instance.GetString(272),"TimeSlowSkillUP", CloseType.Self);
			break;
		case LevelUPType.SLOW :
			// There is no base term, so level 0 already shows 0 without an override; with
			// BallSlowLevelUP 5 and level 2 the text is 10 -> 15%.
			float ballslow = PlayerControl.instance.SlowLevel * PlayerValues.instance.BallSlowLevelUP;
			float ballslow2 = (PlayerControl.instance.SlowLevel + 1) * PlayerValues.instance.BallSlowLevelUP;
			PopupManager.Instance.Open2Button(this, Language.Instance.GetString(185)+changeText, Language.Instance.GetString(186)+skillname+Language.Instance.GetString(187)+Language.Instance.GetString(188) + ballslow.ToString() + " -> " + ballslow2.ToString() + "%"
			                                  , Language.Instance.GetString(271), Language.Instance.GetString(272),"SlowSkillUP", CloseType.Self);
			break;
		case LevelUPType.ANTIPOISION :
			// Per-level fraction scaled to percent: a step of 0.05 at level 2 gives about 10% ->
			// 15%. The title shows the next level number directly rather than changeText.
			float poisionper = PlayerValues.instance.AntiPoisionLevelUP * (PlayerControl.instance.AntiPoisionLevel) * 100f;
			float poisionper2 = PlayerValues.instance.AntiPoisionLevelUP * (PlayerControl.instance.AntiPoisionLevel+1) * 100f;
			PopupManager.Instance.Open2Button(this, Language.Instance.GetString(189)+ (PlayerControl.instance.AntiPoisionLevel+1).ToString() , Language.Instance.GetString(190)
			                                  +Language.Instance.GetString(191)
			                                  +Language.Instance.GetString(192) + poisionper.ToString() + "% -> " + poisionper2.ToString() + "%"
			                                  , Language.Instance.GetString(271), Language.Instance.GetString(272),"AntiPoisionSkillUP", CloseType.Self);
			break;
		case LevelUPType.ANTISLOW :
			float slowper = PlayerValues.instance.AntiSlowLevelUP * (PlayerControl.instance.AntiSlowEffectLevel) * 100f;
			float slowper2 = PlayerValues.instance.AntiSlowLevelUP * (PlayerControl.instance.AntiSlowEffectLevel+1) * 100f;
			PopupManager.Instance.Open2Button(this, Language.Instance.GetString(193)+ (PlayerControl.instance.AntiSlowEffectLevel+1).ToString() , Language.Instance.GetString(194)
			                                  +Language.Instance.GetString(195)
			                                  +Language.Instance.GetString(196) + slowper.ToString() + " -> " + slowper2.ToString() + "%"
			                                  , Language.Instance.GetString(271), Language.Instance.GetString(272),"AntiSlowSkillUP", CloseType.Self);
			break;
		case LevelUPType.BALANCE :
			// Starts from the weapon's stored fBalance and adds one BalanceLevelUP, both scaled to
			// percent.
			float balanceper = PlayerControl.instance.Weapon.fBalance * 100f;
			float balanceper2 = 100f * (PlayerControl.instance.Weapon.fBalance + PlayerValues.instance.BalanceLevelUP);
			PopupManager.Instance.Open2Button(this, Language.Instance.GetString(197)+(PlayerControl.instance.BalanceLevel + 1).ToString() , Language.Instance.GetString(198)+
			                                  Language.Instance.GetString(199)+
			                                  Language.Instance.GetString(200) + balanceper.ToString() + "% -> " + balanceper2.ToString() + "%", Language.Instance.GetString(271), Language.Instance.GetString(272),"BalanceSkillUP", CloseType.Self);
			break;
		case LevelUPType.CRITICAL :
			PlayerValue pv = PlayerValues.instance.GetPlayerValue(PlayerControl.instance.type);
			// Critical chance is the weapon's base plus the character's per-level CriticalRate
			// times CriticalLevel, then scaled to percent.
			float criper = (PlayerControl.instance.Weapon.fCritical + pv.CriticalRate * PlayerControl.instance.CriticalLevel) * 100f;
			float criper2 = (PlayerControl.instance.Weapon.fCritical + pv.CriticalRate * (PlayerControl.instance.CriticalLevel + 1)) * 100f;
			PopupManager.Instance.Open2Button(this, Language.Instance.GetString(201)+(PlayerControl.instance.CriticalLevel + 1).ToString() , Language.Instance.GetString(202)+
			                                  Language.Instance.GetString(203) +
			                                  Language.Instance.GetString(204) + criper.ToString() + " -> " + criper2.ToString() + "%", Language.Instance.GetString(271), Language.Instance.GetString(272),"CriticalSkillUP", CloseType.Self);
			break;
		case LevelUPType.EP :
			// The EP, HP and POWER previews all show player speed dropping by half of
			// SpeedLevelUP, and each of their handlers calls SpeedDown.
			float e1 = PlayerControl.instance.EPCharge;
			float e2 = PlayerControl.instance.EPCharge + PlayerValues.instance.AtomicChargeLevelUP;
			float e3 = PlayerControl.instance.speed;
			float e4 = PlayerControl.instance.speed - PlayerValues.instance.SpeedLevelUP/2f;
			PopupManager.Instance.Open2Button(this,Language.Instance.GetString(205) + (PlayerControl.instance.EPLevel + 1).ToString(),
			                                  Language.Instance.GetString(206)+Language.Instance.GetString(207)+
			                                  e1.ToString() + " -> " + e2.ToString() +
			                                  Language.Instance.GetString(208)+e3.ToString() + " -> " + e4.ToString()
			                                  , Language.Instance.GetString(271), Language.Instance.GetString(272),"EPSkillUP", CloseType.Self);
			break;
		case LevelUPType.HP :
			// The HP body lists three changes: max HP, HP recovery and player speed, each shown as
			// current -> current plus its step.
			float h1 = PlayerControl.instance.MaxHP;
			float h2 = PlayerControl.instance.MaxHP + PlayerValues.instance.HpLevelUP;
			float h3 = PlayerControl.instance.HPRecover;
			float h4 = PlayerControl.instance.HPRecover + PlayerValues.instance.HpRecoverLevelUP;
			float h5 = PlayerControl.instance.speed;
			float h6 = PlayerControl.instance.speed - PlayerValues.instance.SpeedLevelUP/2f;
			PopupManager.Instance.Open2Button(this,Language.Instance.GetString(209) + (PlayerControl.instance.HPLevel + 1).ToString(),
			                                  Language.Instance.GetString(210)+Language.Instance.GetString(211)+
			                                  h1.ToString() + " -> " + h2.ToString() +
			                                  Language.Instance.GetString(212) + h3.ToString() + " -> " + h4.ToString() +
			                                  Language.Instance.GetString(208)+h5.ToString() + " -> " + h6.ToString()
			                                  , Language.Instance.GetString(271), Language.Instance.GetString(272),"HPSkillUP", CloseType.Self);
			break;
		case LevelUPType.POWER :
			// Damage is the weapon base plus the weapon's own per-level step times AttackLevel, so
			// that step comes from the weapon rather than PlayerValues.
			float p1 = PlayerControl.instance.Weapon.fDamage + PlayerControl.instance.Weapon.fDamageLevelUP * PlayerControl.instance.AttackLevel;
			float p2 = PlayerControl.instance.Weapon.fDamage + PlayerControl.instance.Weapon.fDamageLevelUP * (PlayerControl.instance.AttackLevel + 1);
			float p3 = PlayerControl.instance.Weapon.colliderFirst.radius;
			// The collider radius grows by the factor size + 1; with radius 0.5 and size 0.2 the
			// preview shows 0.5 -> 0.6.
			float p4 = PlayerControl.instance.Weapon.colliderFirst.radius * (PlayerControl.instance.Weapon.size + 1f);
			float p5 = PlayerControl.instance.Weapon.speed;
			float p6 = PlayerControl.instance.Weapon.speed - PlayerValues.instance.BallSpeedLevelDown;
			float p7 = PlayerControl.instance.speed;
			float p8 = PlayerControl.instance.speed - PlayerValues.instance.SpeedLevelUP/2f;
			PopupManager.Instance.Open2Button(this,Language.Instance.GetString(214)  + (PlayerControl.instance.AttackLevel + 1).ToString(),
			                                  Language.Instance.GetString(215)+Language.Instance.GetString(216)+
			                                  p1.ToString() + " -> " + p2.ToString() +
			                                  Language.Instance.GetString(217)+
			                                  p3.ToString() + " -> " + p4.ToString() +
			                                  Language.Instance.GetString(218)+p5.ToString() + " -> " + p6.ToString() +
			                                  Language.Instance.GetString(219)+p7.ToString() + " -> " + p8.ToString()
			                                  , Language.Instance.GetString(271), Language.Instance.GetString(272),"PowerSkillUP", CloseType.Self);
			break;
		case LevelUPType.SPEED :
			float s1 = PlayerControl.instance.Weapon.speed;
			// SPEED is the only upgrade that raises both ball and player speed. Ball speed uses
			// the 00.0 format, so 7.5 prints as 07.5, and a line break separates it from the
			// player speed line.
			float s2 = PlayerControl.instance.Weapon.speed + PlayerValues.instance.BallSpeedLevelUP;
			float s3 = PlayerControl.instance.speed;
			float s4 = PlayerControl.instance.speed + PlayerValues.instance.SpeedLevelUP;
			PopupManager.Instance.Open2Button(this,Language.Instance.GetString(220) + (PlayerControl.instance.SpeedLevel + 1).ToString(),
			                                  Language.Instance.GetString(221)+Language.Instance.GetString(222)+
			                                  s1.ToString("00.0") + " -> " + s2.ToString("00.0") + "\n"+
			                                  Language.Instance.GetString(223)+
			                                  s3.ToString() + " -> " + s4.ToString()
			                                  , Language.Instance.GetString(271), Language.Instance.GetString(272),"SpeedSkillUP", CloseType.Self);
			break;
		}
	}
	/// <summary>
	/// Applies the four changes the POWER popup previews: attack level, ball size, slower ball and
	/// slower player.
	/// </summary>
	public void PowerSkillUP()
	{
		PlayerControl.instance.AttackLevel ++;
		PlayerControl.instance.Weapon.SizeLevelUP();
		PlayerControl.instance.Weapon.SpeedLevelDown();
		PlayerControl.instance.SpeedDown();
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		// The level is read after the increment, so the first upgrade from 0 reports 1.
		AnalyticsManager.instance.postLevelUpSkill("PowerSkillUP",PlayerControl.instance.AttackLevel);
	}
	public void CriticalSkillUP()
	{
		PlayerControl.instance.CriticalLevel++;
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("CriticalSkillUP",PlayerControl.instance.CriticalLevel);
	}
	/// <summary>
	/// Both changes go through PlayerControl and weapon methods, so the posted SpeedLevel is
	/// whatever SpeedUP leaves it at.
	/// </summary>
	public void SpeedSkillUP()
	{
		PlayerControl.instance.SpeedUP();
		PlayerControl.instance.Weapon.SpeedLevelUP();
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("SpeedSkillUP",PlayerControl.instance.SpeedLevel);
	}
	/// <summary>
	/// Raises both the level counter and the weapon's own balance; the BALANCE preview reads the
	/// weapon value, so the next preview starts from the new state.
	/// </summary>
	public void BalanceSkillUP()
	{
		PlayerControl.instance.BalanceLevel++;
		PlayerControl.instance.Weapon.BalanceUP();
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("BalanceSkillUP",PlayerControl.instance.BalanceLevel);
	}
	/// <summary>
	/// Raises max HP and recovery, then lowers speed, matching the three lines of the HP preview.
	/// </summary>
	public void HPSkillUP()
	{
		PlayerControl.instance.HPUP();
		PlayerControl.instance.HPRecoverUP();
		PlayerControl.instance.SpeedDown();
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("HPSkillUP",PlayerControl.instance.HPLevel);
	}
	public void EPSkillUP()
	{
		PlayerControl.instance.EPUP();
		PlayerControl.instance.SpeedDown();
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("EPSkillUP",PlayerControl.instance.EPLevel);
	}
	public void SlowSkillUP()
	{
		PlayerControl.instance.SlowLevel++;
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("SlowSkillUP",PlayerControl.instance.SlowLevel);
	}
	public void StunSkillUP()
	{
		PlayerControl.instance.StunLevel++;
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("StunSkillUP",PlayerControl.instance.StunLevel);
	}
	public void TimeSlowSkillUP()
	{
		PlayerControl.instance.TimeSlowLevel++;
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("TimeSlowSkillUP",PlayerControl.instance.TimeSlowLevel);
	}
	public void BoomerangSkillUP()
	{
		PlayerControl.instance.BoomerangLevel ++;
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("BoomerangSkillUP",PlayerControl.instance.BoomerangLevel);
	}
	/// <summary>
	/// ShieldUP is left to update ShieldLevel; the posted level is read after it returns.
	/// </summary>
	public void ShieldSkillUP()
	{
		PlayerControl.instance.ShieldUP();
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("ShieldSkillUP",PlayerControl.instance.ShieldLevel);
	}
	public void HealingSkillUP()
	{
		PlayerControl.instance.HealingLevel ++;
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("HealingSkillUP",PlayerControl.instance.HealingLevel);
	}
	public void HugeModeSkillUP()
	{
		PlayerControl.instance.BigLevel++;
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("HugeModeSkillUP",PlayerControl.instance.BigLevel);
	}
	public void AtomicSkillUP()
	{
		PlayerControl.instance.AtomicUP();
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("AtomicSkillUP",PlayerControl.instance.AtomicLevel);
	}
	public void AllAttackSkillUP()
	{
		PlayerControl.instance.AAttackLevel ++;
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("AllAttackSkillUP",PlayerControl.instance.AAttackLevel);
	}


	
	public void AntiSlowSkillUP()
	{
		PlayerControl.instance.AntiSlowUP();
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("AntiSlowSkillUP",PlayerControl.instance.AntiSlowEffectLevel);
	}
	
	public void AntiPoisionSkillUP()
	{
		PlayerControl.instance.AntiPoisionUP();
		PopupManager.Instance.CloseLevelUP();
		PopupManager.Instance.CloseAllPopup();
		AnalyticsManager.instance.postLevelUpSkill("AntiPoisionSkillUP",PlayerControl.instance.AntiPoisionLevel);
	}
	/// <summary>
	/// Re-enables the HUD buttons and their colliders for the six active skills that have been
	/// learned. A skill still at level 0 is left in whatever state it already has, so this never
	/// disables a button.
	/// </summary>
	public void RenewSKillButton()
	{
		if(PlayerControl.instance.TimeSlowLevel > 0)
		{
			// Setting the NGUI button state to Normal and enabling the collider together make the
			// button look active and accept touches.
			INUIObjects.instance.btnTimeSlow.SetState(UIButtonColor.State.Normal, true);
			INUIObjects.instance.colliderTimeSlow.enabled = true;
		}
		if(PlayerControl.instance.BoomerangLevel > 0)
		{
			INUIObjects.instance.btnBoomerang.SetState(UIButtonColor.State.Normal, true);
			INUIObjects.instance.colliderBoomerang.enabled = true;
		}
		if(PlayerControl.instance.BigLevel > 0)
		{
			INUIObjects.instance.btnBigMode.SetState(UIButtonColor.State.Normal, true);
			INUIObjects.instance.colliderBigMode.enabled = true;
		}
		if(PlayerControl.instance.AAttackLevel > 0)
		{
			INUIObjects.instance.btnAllAttack.SetState(UIButtonColor.State.Normal, true);
			INUIObjects.instance.colliderAllAttack.enabled = true;
		}
		if(PlayerControl.instance.ShieldLevel > 0)
		{
			INUIObjects.instance.btnShield.SetState(UIButtonColor.State.Normal, true);
			INUIObjects.instance.colliderShield.enabled = true;
		}
		if(PlayerControl.instance.HealingLevel > 0)
		{
			INUIObjects.instance.btnHealing.SetState(UIButtonColor.State.Normal, true);
			INUIObjects.instance.colliderHealing.enabled = true;
		}
	}
}
