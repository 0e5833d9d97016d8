/*
 * Handles in-game button events and forwards them to game singletons: vibration, level-up choices,
 * skills, the coin label, stage changes and returning to the lobby. Each skill acts only when its
 * cooldown is below zero and AtomicNumber is above 99.9; it then starts the cooldown, usually
 * empties the gauge, and reports the use to analytics. Stage and lobby exits pass this run's gold,
 * kills and time to InGameData and MissionChecker, zero those counters and save.
 */
using UnityEngine;
using System.Collections;

public class INUIEvent : MonoBehaviour
{
	public static INUIEvent instance;
	
	void Start()
	{
		// Only the first instance becomes the singleton and starts the delayed label refresh.
		if(instance == null)
		{
			instance = this;
			StartCoroutine(processVib());
		}
	}
	
	public void OnDestroy()
    {
        instance = null;
    }
	
	public void ChangeVib()
	{
		// Flips the setting, refreshes the label, then stores it under the Vibrate key as 1 or 0.
		PlayerControl.instance.VibrateState = !PlayerControl.instance.VibrateState;
		ApplyVib();
		
		if(PlayerControl.instance.VibrateState)
		{
			PlayerPrefs.SetInt("Vibrate",1);
		}
		else
		{
			PlayerPrefs.SetInt("Vibrate",0);
		}
	}
	
	IEnumerator processVib()
	{
		// Waits two seconds before the first label update. ApplyVib reads PlayerControl and
		// INUIObjects through their instances.
		yield return new WaitForSeconds(2f);
		
		ApplyVib();
	}
	
	public void ApplyVib()
	{
		if(PlayerControl.instance.VibrateState)
		{
			INUIObjects.instance.labelVibState.text = "Vibration ON";
		}
		else
		{
			INUIObjects.instance.labelVibState.text = "Vibration OFF";
		}
	}
	
	public void ReloadStage()
	{
		DynamicMapMaker mapMaker = DynamicMapMaker.instance;
		// Steps to the next MAPTYPE by its integer value and saves it as MapType before reloading
		// NewGame.
		mapMaker.type = (MAPTYPE)((int)mapMaker.type + 1);
		PlayerPrefs.SetInt("MapType", (int)mapMaker.type);
		Application.LoadLevel("NewGame");
	}
	
	// LevelUP SkillUP
	public void PowerSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.POWER);
	}
	
	public void CriticalSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.CRITICAL);
	}
	
	public void SpeedSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.SPEED);
	}
	
	public void BalanceSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.BALANCE);
	}
	
	public void HPSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.HP);
	}
	
	public void EPSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.EP);
	}
	
	public void SlowSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.SLOW);
	}
	
	public void StunSkillUP()
	{
	}
	
	public void TimeSlowSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.TIMESLOW);
	}
	
	public void BoomerangSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.BOOMERANG);
	}
	
	public void ShieldSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.SHIELD);
	}
	
	public void HealingSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.HEALING);
	}
	
	public void HugeModeSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.GREATEMODE);
	}
	
	public void AtomicSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.ATOMIC);
	}
	
	public void AllAttackSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.ALLATTACK);
	}
	
	public void AntiSlowSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.ANTISLOW);
	}
	
	public void AntiPoisionSkillUP()
	{
		LevelUPManager.instance.LevelUP(LevelUPType.ANTIPOISION);
	}
	
	//Skills
	public void TimeSlow()
	{
		// Requires a cooldown below zero and a full gauge, so 99.9 fails and 100 passes.
		if(SkillCoolTimes.instance.leftTimeSlow < 0 && PlayerControl.instance.AtomicNumber > 99.9f)
		{
			PlayerControl.instance.InTimeSlow();
			PlayerControl.instance.AtomicNumber = 0f;
			SkillCoolTimes.instance.TimeSlow();
			AnalyticsManager.instance.postUseSkill("TimeSlow",PlayerControl.instance.TimeSlowLevel);
		}
	}
	
	public void Atomic()
	{
		if(SkillCoolTimes.instance.leftAtomic < 0 && PlayerControl.instance.AtomicNumber > 99.9f)
		{
			// Unlike the other skills, this one leaves AtomicNumber as it is.
			PlayerControl.instance.StartAtomicMode();
			
			SkillCoolTimes.instance.Atomic();
			AnalyticsManager.instance.postUseSkill("Atomic",PlayerControl.instance.AtomicLevel);
		}
	}
	
	public void Attack()
	{
		if(SkillCoolTimes.instance.leftBoomerang < 0 && PlayerControl.instance.AtomicNumber > 99.9f)
		{
			SkillCoolTimes.instance.Boomerang();
			PlayerControl.instance.AtomicNumber = 0f;
			// Duration grows linearly with level; for example, a default of 5, a step of 1 and
			// level 3 give an attackTime of 8.
			PlayerControl.instance.attackTime = PlayerValues.instance.BoomerangDefaultTime
												+ PlayerValues.instance.BoomerangLevelUP * PlayerControl.instance.BoomerangLevel;
			AnalyticsManager.instance.postUseSkill("Boomerang",PlayerControl.instance.BoomerangLevel);
		}
	}
	
	public void Big()
	{
		if(SkillCoolTimes.instance.leftBigMode < 0 && PlayerControl.instance.AtomicNumber > 99.9f)
		{
			SkillCoolTimes.instance.BigMode();
			PlayerControl.instance.AtomicNumber = 0f;
			
			PlayerControl.instance.Big();
			
			AnalyticsManager.instance.postUseSkill("HugeMode",PlayerControl.instance.BigLevel);
		}
	}
	
	public void AllAttack()
	{
		if(SkillCoolTimes.instance.leftAllAttack < 0 && PlayerControl.instance.AtomicNumber > 99.9f)
		{
			SkillCoolTimes.instance.AllAttack();
			PlayerControl.instance.AtomicNumber = 0f;
			
			EffectManager.instance.MakeAttackAll(PlayerControl.instance.transform.position);
			
			// Reads the child count once, then hits every active monster whose AI is not in DIE.
			// Each active child is expected to have an AIBase.
			int childCount = EnemyMaker.instance.InsMonsters.transform.GetChildCount();
			for(int i = 0; i < childCount; ++i)
			{
				GameObject temp = EnemyMaker.instance.InsMonsters.transform.GetChild(i).gameObject;
				
				if(null != temp && temp.active)
				{
					AIBase tempAI = temp.GetComponent<AIBase>();
					if(tempAI.AIState != AISEGMENT.DIE)
					{
						tempAI.Hit();
					}
				}
			}
			
			AnalyticsManager.instance.postUseSkill("All Attack",PlayerControl.instance.AAttackLevel);
		}
	}
	
	public void Shield()
	{
		if(SkillCoolTimes.instance.leftShield < 0 && PlayerControl.instance.AtomicNumber > 99.9f)
		{
			SkillCoolTimes.instance.Shield();
			PlayerControl.instance.AtomicNumber = 0f;
			
			PlayerControl.instance.ReShield();
			
			AnalyticsManager.instance.postUseSkill("Shield",PlayerControl.instance.ShieldLevel);
		}
	}
	
	public void Healing()
	{
		if(SkillCoolTimes.instance.leftHealing < 0 && PlayerControl.instance.AtomicNumber > 99.9f)
		{
			SkillCoolTimes.instance.Healing();
			PlayerControl.instance.AtomicNumber = 0f;
			
			PlayerControl.instance.Healing();
			
			AnalyticsManager.instance.postUseSkill("Heal",PlayerControl.instance.HealingLevel);
		}
		
	}
	
	public void RenewCoinValue()
	{
		// i holds the label count and n is the index, so every coin label shows the same earnGold
		// value.
		for(int i = INUIObjects.instance.labelCoin.Length, n = 0; n < i; ++n)
		{
			INUIObjects.instance.labelCoin[n].text = InGameData.instance.earnGold.ToString();
		}
		
		// Enabling and rewinding the tween makes it play from the start on every refresh.
		INUIObjects.instance.tweenCoin.enabled = true;
		INUIObjects.instance.tweenCoin.ResetToBeginning();
		INUIObjects.instance.tweenCoin.Play();
	}
	
	public void NextStage()
	{
		INUIObjects.instance.nextStage.active = true;
		
		InGameData.instance.data.stageType ++;
		// stageType cycles from 0 to 6; for example, 6 becomes 7 and wraps to 0.
		InGameData.instance.data.stageType %= 7;
		
		// Gold is banked and kills, gold and time are reported before the counters are zeroed; in
		// the reverse order, zeros would be reported.
		InGameData.instance.data.Gold += InGameData.instance.earnGold; 	//in class GameData
		MissionChecker.instance.killMons (InGameData.instance.killMons);	//in class GameData
		MissionChecker.instance.earnGold ((int) InGameData.instance.earnGold);	//in class GameData
		MissionChecker.instance.playTime ((int) InGameData.instance.stageClearTime);	//in class GameData
		
		// Reset Stage Values
		InGameData.instance.earnGold = 0;
		InGameData.instance.killMons = 0;
		InGameData.instance.highScore = 0;
		InGameData.instance.stageClearTime  = 0;
	}
	
	public void InfinityNextStage()
	{
		INUIObjects.instance.nextStage.active = true;
		// Advances stageType the same way NextStage does, but leaves gold and the counters as they
		// are.
		InGameData.instance.data.stageType ++;
		InGameData.instance.data.stageType %= 7;
	}
	
	public void postNextStage()
	{
		GameData data = InGameData.instance.data;
		PlayerControl player = PlayerControl.instance;
		BallControl ball = PlayerControl.instance.Weapon;
		
		// Flags nextStage and copies the weapon's stats and the player's stats and levels into
		// GameData, so they are saved with it below.
		data.nextStage = true;
		
		//ball
		data.fDamage = ball.fDamage;
		data.fCritical = ball.fCritical;
		data.fBalance = ball.fBalance;
		//for scaling Weapon
		data.sizeLevel = ball.sizeLevel;
		//for rotate Speed
		data.speedLevel = ball.speedLevel;
		//for rotate Speed
		data.speed = ball.speed;
		
		data.MaxHP = player.MaxHP;
		data.HPRecover = player.HPRecover;
		data.MaxShield = player.MaxShield;
		data.EPCharge = player.EPCharge;
		data.AtomicNumber = player.AtomicNumber;
		data.AtomicLength = player.AtomicLength;
		data.AtomicMax = player.AtomicMax;
		
		data.Exp = player.Exp;
		data.NextExp = player.NextExp;
		data.AtomicLevel = player.AtomicLevel;
		data.TimeSlowLevel = player.TimeSlowLevel;
		data.BoomerangLevel = player.BoomerangLevel;
		
		data.BigLevel = player.BigLevel;
		data.AAttackLevel = player.AAttackLevel;
		data.ShieldLevel = player.ShieldLevel;
		data.HealingLevel = player.HealingLevel;
		
		data.StunLevel = player.StunLevel;
		data.SlowLevel = player.SlowLevel;
		data.AntiSlowEffectLevel = player.AntiSlowEffectLevel;
		data.AntiPoisionLevel = player.AntiPoisionLevel;
		
		data.HPLevel = player.HPLevel;
		data.HPRecoverLevel = player.HPRecoverLevel;
		data.EPLevel = player.EPLevel;
		data.SpeedLevel = player.SpeedLevel;
		
		data.AttackLevel = player.AttackLevel;
		data.CriticalLevel = player.CriticalLevel;
		
		data.BalanceLevel = player.BalanceLevel;
		
		data.BasicLevel = player.BasicLevel;
		
		// Destroys the StaticObjectBridge object and adds 10 to stageLevel before reloading. The
		// save on the next lines still runs after the load call in this method.
		Destroy(StaticObjectBridge.instance.gameObject);
		InGameData.instance.data.stageLevel += 10;
		
		Application.LoadLevel("NewGame");
		InGameData.instance.SaveData();
	}
	
	public void ADReplay()
	{
		UnityAD.instance.ShowADReplay();
		// Doubles the gold earned this stage; for example, 150 becomes 300.
		InGameData.instance.earnGold *= 2;
	}
	
	public void GoLobby()
	{
		// Shows the fade, banks and reports the run (plus the high score in infinity mode), zeroes
		// the counters and saves. This method does not change the scene; postGoLobby does.
		StaticObjectBridge.instance.BlindFade.gameObject.active = true;
		
		InGameData.instance.data.Gold += (int) InGameData.instance.earnGold; 	//in class GameData
	
		MissionChecker.instance.killMons (InGameData.instance.killMons);	//in class GameData
		MissionChecker.instance.earnGold ((int) InGameData.instance.earnGold);	//in class GameData
		MissionChecker.instance.playTime ((int) InGameData.instance.stageClearTime);	//in class GameData
		if(InGameData.instance.infinityMission)
		{
			MissionChecker.instance.infinityMap (InGameData.instance.highScore);
		}
		// Reset Stage Values
		InGameData.instance.earnGold = 0;
		InGameData.instance.killMons = 0;
		InGameData.instance.highScore = 0;
		InGameData.instance.stageClearTime  = 0;
		
		InGameData.instance.SaveData();
	}
	
	public void IconLobby()
	{
		// Opens a two-button popup that names GoLobby on this object as its callback, then pauses
		// the game with timeScale 0.
		PopupManager.Instance.Open2Button(this, Language.Instance.GetString(244), Language.Instance.GetString(245),
			Language.Instance.GetString(226), Language.Instance.GetString(227), "GoLobby", CloseType.All);
		
		Time.timeScale = 0;
	}
	
	public void postGoLobby()
	{
		// This destroys only the PlayerControl component, not its GameObject. replay and nextStage
		// are then cleared and saved before Lobby loads.
		Destroy(PlayerControl.instance);
		
		InGameData.instance.data.replay = false;
		InGameData.instance.data.nextStage = false;
		InGameData.instance.SaveData();
		
		Application.LoadLevel("Lobby");
	}
}
