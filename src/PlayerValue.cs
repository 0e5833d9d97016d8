/*
 * A character's base stats (PlayerValues.GetPlayerValue); the upgrade shop's levels add to them.
 * Critical and Balance are shares (0.1 = 10 %); CriticalRate and SkillDamage are added per level;
 * TimeSlow is the time slow skill's length in seconds.
 */
public class PlayerValue
{
	public float HP;
	public float HPRecover;
	public float Speed;
	public float Damage;
	public float SkillDamage;
	public float Critical;
	public float CriticalRate;
	public float Balance;
	public float BallSpeed;
	public float TimeSlow;
}
