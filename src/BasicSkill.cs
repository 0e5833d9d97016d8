/*
 * Names the basic skills, matching the first nine LevelUPType values in order.
 */
using UnityEngine;

public enum BasicSkill {
	Power, Critical, Speed, Balance
	, HP, EP, Slow, AntiSlow, AntiPoision
}
