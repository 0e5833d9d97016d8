/*
 * Raises the levels of eight stats of the current player type in exchange for gold, through a
 * two-step popup flow. Each PreX method checks the stat's level against
 * PlayerValues.instance.LevelLimit and the gold against costLevelUP at that level. It then opens
 * either a one-button notice or a two-button confirm popup that names the matching X method by
 * string. Each X method pays the cost, adds one level, clamps it with LimitProcess and calls
 * SyncData, which refreshes the upgrade popup and saves. Levels live in InGameData.instance.data
 * arrays indexed by (int)data.type, and costLevelUP is set in Start, so Start must run before any
 * PreX call.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour {
	/// <summary>
	/// Set only by the first instance whose Start runs, and cleared in OnDestroy.
	/// </summary>
	public static UpgradeManager instance;
	/// <summary>
	/// Gold price of one upgrade, indexed by the stat's current level: level 0 costs 100, level 3
	/// costs 600 and level 9 costs 2000. Its ten entries cover levels 0 through 9.
	/// </summary>
	public float[] costLevelUP;
	// Use this for initialization
	void Start () {
		// A later instance leaves instance and its own costLevelUP untouched, so only the first
		// one gets this price table from code.
		if(instance == null)
		{
			instance = this;
			costLevelUP = new float[]{100f, 200f, 400f, 600f, 800f, 1000f, 1200f, 1400f, 1600f, 2000f};
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// Rewrites every level label, value label and progress bar of the upgrade popup from the
	/// current type's levels, then refreshes the lobby gold, saves and shows the remaining gold.
	/// Each upgrade method calls it right after changing a level, so the popup shows the new values
	/// at once.
	/// </summary>
	public void SyncData()
	{
		UpgradeObjects opd = PopupManager.Instance.upgradePopupData;
		// pv holds the base values of the selected player type, and the levels below add to them.
		PlayerValue pv = PlayerValues.instance.GetPlayerValue (InGameData.instance.data.type);

		// Level labels show the raw level, so level 3 shows as Lv 3.
		opd.LvHP.text = "Lv " + InGameData.instance.data.HP[(int)InGameData.instance.data.type];
		// Shown HP is the base plus level times the per-level step: base 100, level 3 and step 20
		// give 160.
		opd.ValueHP.text = ((pv.HP + InGameData.instance.data.HP[(int)InGameData.instance.data.type]*PlayerValues.instance.HpLevelUP).ToString() );
		// Each bar divides the level by 10, so level 4 fills 0.4 of the bar and level 10 fills all
		// of it.
		opd.progressHP.value = InGameData.instance.data.HP[(int)InGameData.instance.data.type]/10.0f;

		opd.LvRecovery.text = "Lv " + InGameData.instance.data.Recovery[(int)InGameData.instance.data.type];
		// Recovery follows the same base-plus-steps rule, using HpRecoverLevelUP as the step.
		opd.ValueRecovery.text = ((pv.HPRecover + InGameData.instance.data.Recovery[(int)InGameData.instance.data.type]*PlayerValues.instance.HpRecoverLevelUP).ToString() );
		opd.progressRecovery.value = InGameData.instance.data.Recovery[(int)InGameData.instance.data.type]/10.0f;

		opd.LvSpeed.text = "Lv " + InGameData.instance.data.Speed[(int)InGameData.instance.data.type];
		opd.ValueSpeed.text = ((pv.Speed + InGameData.instance.data.Speed[(int)InGameData.instance.data.type]*PlayerValues.instance.SpeedLevelUP).ToString() );
		opd.progressSpeed.value = InGameData.instance.data.Speed[(int)InGameData.instance.data.type]/10.0f;
		
		opd.LvAtomic.text = "Lv " + InGameData.instance.data.Atomic[(int)InGameData.instance.data.type];
		// Atomic starts from 1 rather than from a pv base: level 2 with a step of 0.5 shows 2.
		opd.ValueAtomic.text = ((1 + InGameData.instance.data.Atomic[(int)InGameData.instance.data.type]*PlayerValues.instance.AtomicChargeLevelUP).ToString() );
		opd.progressAtomic.value = InGameData.instance.data.Atomic[(int)InGameData.instance.data.type]/10.0f;
		
		opd.LvPower.text = "Lv " + InGameData.instance.data.Attack[(int)InGameData.instance.data.type];
		// Power scales by a multiplier: Damage 10 at level 2 with SkillDamage 0.1 gives 10 × 1.2 =
		// 12.
		opd.ValuePower.text = ((pv.Damage*
		                        (1+(InGameData.instance.data.Attack[(int)InGameData.instance.data.type]*pv.SkillDamage))).ToString() );
		opd.progressPower.value = InGameData.instance.data.Attack[(int)InGameData.instance.data.type]/10.0f;
		
		opd.LvCritical.text = "Lv " + InGameData.instance.data.Critical[(int)InGameData.instance.data.type];
		// Critical is a fraction shown as a percent: base 0.05 plus level 3 times CriticalRate
		// 0.02 is 0.11, shown as 11%.
		opd.ValueCritical.text = (((pv.Critical+(InGameData.instance.data.Critical[(int)InGameData.instance.data.type]*pv.CriticalRate))*100.0f).ToString() + "%" );
		opd.progressCritical.value = InGameData.instance.data.Critical[(int)InGameData.instance.data.type]/10.0f;

		opd.LvBalance.text = "Lv " + InGameData.instance.data.Balance[(int)InGameData.instance.data.type];
		// Balance uses the same percent form, but its step comes from PlayerValues and not from
		// pv.
		opd.ValueBalance.text = (((pv.Balance+(InGameData.instance.data.Balance[(int)InGameData.instance.data.type]*PlayerValues.instance.BalanceLevelUP))*100.0f).ToString() + "%" );
		opd.progressBalance.value = InGameData.instance.data.Balance[(int)InGameData.instance.data.type]/10.0f;
		
		opd.LvBallSpeed.text = "Lv " + InGameData.instance.data.BallSpeed[(int)InGameData.instance.data.type];
		// Ball speed is the base plus level times BallSpeedLevelUP, with no percent sign.
		opd.ValueBallSpeed.text = ((pv.BallSpeed+(InGameData.instance.data.BallSpeed[(int)InGameData.instance.data.type]*PlayerValues.instance.BallSpeedLevelUP)).ToString() );
		opd.progressBallSpeed.value = InGameData.instance.data.BallSpeed[(int)InGameData.instance.data.type]/10.0f;

		// The caller has already changed the gold, so the lobby display and the saved data are
		// updated here once, not in each upgrade method.
		Lobby.Instance.RenewGold ();
		InGameData.instance.SaveData ();
		
		// Reads the gold after the deduction, so the label shows what is left.
		opd.LabelGold.text = "Gold : " + InGameData.instance.data.Gold.ToString();

	}
	/// <summary>
	/// Caps a level at PlayerValues.instance.LevelLimit: with a limit of 10, 11 becomes 10 and 7
	/// stays 7. There is no lower bound.
	/// </summary>
	public int LimitProcess(int value)
	{
		if( value > PlayerValues.instance.LevelLimit)
			value = PlayerValues.instance.LevelLimit;
		return value;
	}
	
	/// <summary>
	/// Handles an HP upgrade request. It charges nothing and only opens a popup.
	/// </summary>
	public void PreHPUP()
	{
		// At or above the limit, the else branch shows a notice with LevelLimit instead of a
		// price.
		if(InGameData.instance.data.HP[(int)InGameData.instance.data.type] < PlayerValues.instance.LevelLimit)
		{
			// The level is read as a float and cast back to int to index costLevelUP, so level 2
			// is priced at costLevelUP[2] = 400.
			float level = InGameData.instance.data.HP[(int)InGameData.instance.data.type];

			// With too little gold, a one-button notice shows the price and nothing else changes.
			if(InGameData.instance.data.Gold < costLevelUP[(int)level])
			{
				// Title, message parts and button text come from Language by numeric id, and the
				// price is placed between two message parts.
				PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
				                                  Language.Instance.GetString(285)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(286), 
				                                  Language.Instance.GetString(226));
			}
			else
			{
				// The confirm popup shows the next level (level + 1) and its price. It passes this
				// component and the name HPUP, so renaming HPUP means changing this string too.
				PopupManager.Instance.Open2Button(Object:this, 
				                                  TitleText:Language.Instance.GetString(269),
				                                  ContendText:Language.Instance.GetString(289)+
					(level+1).ToString()+Language.Instance.GetString(290)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(291), 
				                                  button1:Language.Instance.GetString(271), 
				                                  button2:Language.Instance.GetString(272), 
				                                  calbackfunc:"HPUP", 
				                                  ctype:CloseType.Self);
			}
		}
		else
		{
			PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
			                                  Language.Instance.GetString(287)+PlayerValues.instance.LevelLimit.ToString()+Language.Instance.GetString(288), 
			                                  Language.Instance.GetString(226));
		}
	}

	/// <summary>
	/// Runs after the player confirms. It does not recheck gold or the limit and relies on PreHPUP
	/// having done so when the popup opened.
	/// </summary>
	public void HPUP()
	{
			// The cost is read before the increment, so level 2 pays 400 and ends at level 3.
			// Swapping these two lines would charge the next level's price.
			InGameData.instance.data.Gold -= costLevelUP[(int)InGameData.instance.data.HP[(int)InGameData.instance.data.type]];
			InGameData.instance.data.HP[(int)InGameData.instance.data.type]++;
			// This clamp is a second guard behind the limit check in PreHPUP.
			InGameData.instance.data.HP[(int)InGameData.instance.data.type] = LimitProcess((int)InGameData.instance.data.HP[(int)InGameData.instance.data.type]);

			// SyncData saves, so the new level and gold are stored before the popup closes.
			SyncData();
			PopupManager.Instance.ClosePopup();
		Lobby.Instance.SetWhiteOut ();
	}

	/// <summary>
	/// Same checks as PreHPUP, applied to the Recovery level.
	/// </summary>
	public void PreHPRecoveryUP()
	{
		if(InGameData.instance.data.Recovery[(int)InGameData.instance.data.type] < PlayerValues.instance.LevelLimit)
		{
			float level = InGameData.instance.data.Recovery[(int)InGameData.instance.data.type];

			if(InGameData.instance.data.Gold < costLevelUP[(int)level])
			{
				PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
				                                  Language.Instance.GetString(285)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(286), 
				                                  Language.Instance.GetString(226));
			}
			else
			{
				// The string names HPRecoverUP below, whose wording differs from this method's
				// name. Keep the two matched when renaming either one.
				PopupManager.Instance.Open2Button(Object:this, 
				                                  TitleText:Language.Instance.GetString(269),
				                                  ContendText:Language.Instance.GetString(289)+
					(level+1).ToString()+Language.Instance.GetString(290)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(291), 
				                                  button1:Language.Instance.GetString(271), 
				                                  button2:Language.Instance.GetString(272), 
				                                  calbackfunc:"HPRecoverUP", 
				                                  ctype:CloseType.Self);
			}
		}
		else
		{
			PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
			                                  Language.Instance.GetString(287)+PlayerValues.instance.LevelLimit.ToString()+Language.Instance.GetString(288), 
			                                  Language.Instance.GetString(226));
		}
	}

	/// <summary>
	/// Pays costLevelUP at the current Recovery level, so level 5 pays 1000, then raises it to 6.
	/// </summary>
	public void HPRecoverUP()
	{
			InGameData.instance.data.Gold -= costLevelUP[(int)InGameData.instance.data.Recovery[(int)InGameData.instance.data.type]];
			InGameData.instance.data.Recovery[(int)InGameData.instance.data.type]++;
			InGameData.instance.data.Recovery[(int)InGameData.instance.data.type] = LimitProcess((int)InGameData.instance.data.Recovery[(int)InGameData.instance.data.type]);
			SyncData();
			PopupManager.Instance.ClosePopup();
		Lobby.Instance.SetWhiteOut ();
	}

	/// <summary>
	/// Speed upgrade request, with the same gold and limit checks run against the Speed array.
	/// </summary>
	public void PreSpeedUP()
	{
		if(InGameData.instance.data.Speed[(int)InGameData.instance.data.type] < PlayerValues.instance.LevelLimit)
		{
			float level = InGameData.instance.data.Speed[(int)InGameData.instance.data.type];

			if(InGameData.instance.data.Gold < costLevelUP[(int)level])
			{
				PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
				                                  Language.Instance.GetString(285)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(286), 
				                                  Language.Instance.GetString(226));
			}
			else
			{
				PopupManager.Instance.Open2Button(Object:this, 
				                                  TitleText:Language.Instance.GetString(269),
				                                  ContendText:Language.Instance.GetString(289)+
					(level+1).ToString()+Language.Instance.GetString(290)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(291), 
				                                  button1:Language.Instance.GetString(271), 
				                                  button2:Language.Instance.GetString(272), 
				                                  calbackfunc:"SpeedUP", 
				                                  ctype:CloseType.Self);
			}
		}
		else
		{
			PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
			                                  Language.Instance.GetString(287)+PlayerValues.instance.LevelLimit.ToString()+Language.Instance.GetString(288), 
			                                  Language.Instance.GetString(226));
		}
	}

	/// <summary>
	/// At level 0 this pays 100 and moves to level 1. SyncData then shows the base speed plus one
	/// SpeedLevelUP step.
	/// </summary>
	public void SpeedUP()
	{
			InGameData.instance.data.Gold -= costLevelUP[(int)InGameData.instance.data.Speed[(int)InGameData.instance.data.type]];
			InGameData.instance.data.Speed[(int)InGameData.instance.data.type]++;
			InGameData.instance.data.Speed[(int)InGameData.instance.data.type] = LimitProcess((int)InGameData.instance.data.Speed[(int)InGameData.instance.data.type]);
			SyncData();
			PopupManager.Instance.ClosePopup();
		Lobby.Instance.SetWhiteOut ();
	}

	/// <summary>
	/// Atomic upgrade request. Its confirm popup names AtomicUP.
	/// </summary>
	public void PreAtomicUP()
	{
		if(InGameData.instance.data.Atomic[(int)InGameData.instance.data.type] < PlayerValues.instance.LevelLimit)
		{
			float level = InGameData.instance.data.Atomic[(int)InGameData.instance.data.type];
			if(InGameData.instance.data.Gold < costLevelUP[(int)level])
			{
				PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
				                                  Language.Instance.GetString(285)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(286), 
				                                  Language.Instance.GetString(226));
			}
			else
			{
				PopupManager.Instance.Open2Button(Object:this, 
				                                  TitleText:Language.Instance.GetString(269),
				                                  ContendText:Language.Instance.GetString(289)+(level+1).ToString()+Language.Instance.GetString(290)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(291), 
				                                  button1:Language.Instance.GetString(271), 
				                                  button2:Language.Instance.GetString(272), 
				                                  calbackfunc:"AtomicUP", 
				                                  ctype:CloseType.Self);
			}
			
		}
		else
		{
			PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
			                                  Language.Instance.GetString(287)+PlayerValues.instance.LevelLimit.ToString()+Language.Instance.GetString(288), 
			                                  Language.Instance.GetString(226));
		}
		
	}
	
	/// <summary>
	/// Each Atomic level adds one AtomicChargeLevelUP step to the value SyncData shows, which
	/// starts at 1.
	/// </summary>
	public void AtomicUP()
	{
			InGameData.instance.data.Gold -= costLevelUP[(int)InGameData.instance.data.Atomic[(int)InGameData.instance.data.type]];
			InGameData.instance.data.Atomic[(int)InGameData.instance.data.type]++;
			InGameData.instance.data.Atomic[(int)InGameData.instance.data.type] = LimitProcess((int)InGameData.instance.data.Atomic[(int)InGameData.instance.data.type]);
			SyncData();
			PopupManager.Instance.ClosePopup();
		Lobby.Instance.SetWhiteOut ();
	}
	
	/// <summary>
	/// Power upgrade request. It works on the Attack array, which SyncData shows in the Power row.
	/// </summary>
	public void PreBallAttackUP()
	{
		if(InGameData.instance.data.Attack[(int)InGameData.instance.data.type] < PlayerValues.instance.LevelLimit)
		{
			float level = InGameData.instance.data.Attack[(int)InGameData.instance.data.type];

			if(InGameData.instance.data.Gold < costLevelUP[(int)level])
			{
				PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
				                                  Language.Instance.GetString(285)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(286), 
				                                  Language.Instance.GetString(226));
			}
			else
			{
				PopupManager.Instance.Open2Button(Object:this, 
				                                  TitleText:Language.Instance.GetString(269),
				                                  ContendText:Language.Instance.GetString(289)+(level+1).ToString()+Language.Instance.GetString(290)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(291), 
				                                  button1:Language.Instance.GetString(271), 
				                                  button2:Language.Instance.GetString(272), 
				                                  calbackfunc:"BallAttackUP", 
				                                  ctype:CloseType.Self);
			}
		}
		else
		{
			PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
			                                  Language.Instance.GetString(287)+PlayerValues.instance.LevelLimit.ToString()+Language.Instance.GetString(288), 
			                                  Language.Instance.GetString(226));
		}
	}
	
	/// <summary>
	/// Each Attack level adds one more SkillDamage fraction of the base Damage: with Damage 10 and
	/// SkillDamage 0.1, going from level 1 to 2 moves the shown power from 11 to 12.
	/// </summary>
	public void BallAttackUP()
	{
			InGameData.instance.data.Gold -= costLevelUP[(int)InGameData.instance.data.Attack[(int)InGameData.instance.data.type]];
			InGameData.instance.data.Attack[(int)InGameData.instance.data.type]++;
			InGameData.instance.data.Attack[(int)InGameData.instance.data.type] = LimitProcess((int)InGameData.instance.data.Attack[(int)InGameData.instance.data.type]);
			SyncData();
			PopupManager.Instance.ClosePopup();
		Lobby.Instance.SetWhiteOut ();
	}
	
	/// <summary>
	/// Ball speed upgrade request, checked against the BallSpeed array.
	/// </summary>
	public void PreBallSpeedUP()
	{
		if(InGameData.instance.data.BallSpeed[(int)InGameData.instance.data.type] < PlayerValues.instance.LevelLimit)
		{
			float level = InGameData.instance.data.BallSpeed[(int)InGameData.instance.data.type];
			
			if(InGameData.instance.data.Gold < costLevelUP[(int)level])
			{
				PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
				                                  Language.Instance.GetString(285)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(286), 
				                                  Language.Instance.GetString(226));
			}
			else
			{
				PopupManager.Instance.Open2Button(Object:this, 
				                                  TitleText:Language.Instance.GetString(269),
				                                  ContendText:Language.Instance.GetString(289)+(level+1).ToString()+Language.Instance.GetString(290)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(291), 
				                                  button1:Language.Instance.GetString(271), 
				                                  button2:Language.Instance.GetString(272), 
				                                  calbackfunc:"BallSpeedUP", 
				                                  ctype:CloseType.Self);
			}
		}
		else
		{
			PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
			                                  Language.Instance.GetString(287)+PlayerValues.instance.LevelLimit.ToString()+Language.Instance.GetString(288), 
			                                  Language.Instance.GetString(226));
		}
	}
	
	/// <summary>
	/// At level 9 this pays 2000, the last entry of costLevelUP, then moves to 10 unless
	/// LimitProcess caps it lower.
	/// </summary>
	public void BallSpeedUP()
	{
			InGameData.instance.data.Gold -= costLevelUP[(int)InGameData.instance.data.BallSpeed[(int)InGameData.instance.data.type]];
			InGameData.instance.data.BallSpeed[(int)InGameData.instance.data.type]++;
			InGameData.instance.data.BallSpeed[(int)InGameData.instance.data.type] = LimitProcess((int)InGameData.instance.data.BallSpeed[(int)InGameData.instance.data.type]);
			SyncData();
		PopupManager.Instance.ClosePopup();
		Lobby.Instance.SetWhiteOut ();
	}
	
	/// <summary>
	/// Critical upgrade request. Its confirm popup names BallCriticalUP.
	/// </summary>
	public void PreBallCriticalUP()
	{
		if(InGameData.instance.data.Critical[(int)InGameData.instance.data.type] < PlayerValues.instance.LevelLimit)
		{
			float level = InGameData.instance.data.Critical[(int)InGameData.instance.data.type];
			
			if(InGameData.instance.data.Gold < costLevelUP[(int)level])
			{
				PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
				                                  Language.Instance.GetString(285)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(286), 
				                                  Language.Instance.GetString(226));
			}
			else
			{
				PopupManager.Instance.Open2Button(Object:this, 
				                                  TitleText:Language.Instance.GetString(269),
				                                  ContendText:Language.Instance.GetString(289)+(level+1).ToString()+Language.Instance.GetString(290)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(291), 
				                                  button1:Language.Instance.GetString(271), 
				                                  button2:Language.Instance.GetString(272), 
				                                  calbackfunc:"BallCriticalUP", 
				                                  ctype:CloseType.Self);
			}
		}
		else
		{
			PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
			                                  Language.Instance.GetString(287)+PlayerValues.instance.LevelLimit.ToString()+Language.Instance.GetString(288), 
			                                  Language.Instance.GetString(226));
		}
	}
	
	/// <summary>
	/// Adds one Critical level, which SyncData turns into one more CriticalRate step in the percent
	/// shown.
	/// </summary>
	public void BallCriticalUP()
	{
			InGameData.instance.data.Gold -= costLevelUP[(int)InGameData.instance.data.Critical[(int)InGameData.instance.data.type]];
			InGameData.instance.data.Critical[(int)InGameData.instance.data.type]++;
			InGameData.instance.data.Critical[(int)InGameData.instance.data.type] = LimitProcess((int)InGameData.instance.data.Critical[(int)InGameData.instance.data.type]);
			SyncData();
			PopupManager.Instance.ClosePopup();
		Lobby.Instance.SetWhiteOut ();
	}
	
	/// <summary>
	/// Balance upgrade request. Its callback string is Balance, the same as the method name below.
	/// </summary>
	public void PreBalance()
	{
		if(InGameData.instance.data.Balance[(int)InGameData.instance.data.type] < PlayerValues.instance.LevelLimit)
		{
			float level = InGameData.instance.data.Balance[(int)InGameData.instance.data.type];

			if(InGameData.instance.data.Gold < costLevelUP[(int)level])
			{
				PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
				                                  Language.Instance.GetString(285)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(286), 
				                                  Language.Instance.GetString(226));
			}
			else
			{
				PopupManager.Instance.Open2Button(Object:this, 
				                                  TitleText:Language.Instance.GetString(269),
				                                  ContendText:Language.Instance.GetString(289)+(level+1).ToString()+Language.Instance.GetString(290)+costLevelUP[(int)level].ToString()+Language.Instance.GetString(291), 
				                                  button1:Language.Instance.GetString(271), 
				                                  button2:Language.Instance.GetString(272), 
				                                  calbackfunc:"Balance", 
				                                  ctype:CloseType.Self);
			}
		}
		else
		{
			PopupManager.Instance.Open1Button(Language.Instance.GetString(284), 
			                                  Language.Instance.GetString(287)+PlayerValues.instance.LevelLimit.ToString()+Language.Instance.GetString(288), 
			                                  Language.Instance.GetString(226));
		}
	}
	
	/// <summary>
	/// Adds one Balance level. With base 0.5 and BalanceLevelUP 0.02, going from level 1 to 2 moves
	/// the shown value from 52% to 54%.
	/// </summary>
	public void Balance()
	{
		InGameData.instance.data.Gold -= costLevelUP[(int)InGameData.instance.data.Balance[(int)InGameData.instance.data.type]];
				InGameData.instance.data.Balance[(int)InGameData.instance.data.type]++;
		InGameData.instance.data.Balance[(int)InGameData.instance.data.type] = LimitProcess((int)InGameData.instance.data.Balance[(int)InGameData.instance.data.type]);
		SyncData();
				PopupManager.Instance.ClosePopup();
		Lobby.Instance.SetWhiteOut ();
	}
}
