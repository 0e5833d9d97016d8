/*
 * Names the extra skills, matching the last seven LevelUPType values in order.
 */
using UnityEngine;

public enum SubSkill {
    TimeSlow, Boomerang, Shield, Healing, GreatMode, Atomic, AllAttack
}
