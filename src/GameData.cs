/*
 * Holds saved progress as plain public fields with no methods, so whatever code saves or loads it
 * reads and writes these fields directly. The class sets no defaults, so a new instance has null
 * arrays, zero numbers and false flags until code assigns them.
 */
using UnityEngine;
using System;

/// <summary>
/// Marks the class so .NET and Unity serializers include its public fields.
/// </summary>
[Serializable]
public class GameData
{
    public PlayerControl.Type type; //캐릭터 종류
    public bool[] bLock;

    /// <summary>
    /// None of the arrays has a fixed length here, so every index must stay within the length each
    /// array was given, or an IndexOutOfRangeException is thrown.
    /// </summary>
    public float[] HP;
    public float[] Recovery;
    public float[] Shield;
    public float[] Speed;
    public float[] Atomic;
    public float[] Attack;
    public float[] Critical;
    public float[] Balance;
    public float[] BallSpeed;

    public float Gold;
    public int stageLevel;
    public int stageType;
    public bool replay;
    public bool nextStage;
    public float fDamage;
    public float fCritical;
    public float fBalance;

    public int sizeLevel;
    public int speedLevel;

    public float speed;
    public float MaxHP;
    public float HPRecover;
    public float MaxShield;
    public float EPCharge;

    public float AtomicNumber;
    public float AtomicMax;
    public float AtomicLength;
    public float Exp;
    public float NextExp;

    public int AtomicLevel;
    public int TimeSlowLevel;
    public int BoomerangLevel;
    public int BigLevel;
    public int AAttackLevel;
    public int ShieldLevel;
    public int HealingLevel;
    public int StunLevel;
    public int SlowLevel;
    public int AntiSlowEffectLevel;
    public int AntiPoisionLevel;

    public int HPLevel;
    public int HPRecoverLevel;
    public int EPLevel;
    public int SpeedLevel;
    public int AttackLevel;
    public int CriticalLevel;
    public int BalanceLevel;

    public int BasicLevel;

    public int selectPet;
    public bool[] bPetLock;

    public DateTime lastPlayDate;
    public bool[] bDayBonus;
    public int[] DayBonusValue;

    public bool[] bStages;
    public bool[] bDayMission;
    public bool[] bMission;

    /// <summary>
    /// Whole-number counts in a float stay exact only up to 16,777,216 (2^24). Past that, adding 1
    /// may leave the value unchanged.
    /// </summary>
    public float totalKill;
    public float totalPlayTime;
    public float totalEarnMoney;
}
