/// <summary>
/// Level-up choices are the nine BasicSkill values followed by the seven SubSkill values, in the
/// same order.
/// </summary>
public enum LevelUPType {
	POWER, CRITICAL, SPEED, BALANCE
	, HP, EP, SLOW, ANTISLOW, ANTIPOISION, TIMESLOW, BOOMERANG, SHIELD, HEALING, GREATEMODE, ATOMIC, ALLATTACK
}
