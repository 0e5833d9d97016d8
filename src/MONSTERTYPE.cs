/// <summary>
/// Names monster kinds, with the regular ones before the BOSS_ ones; TOTAL comes last, so its
/// value, 25, is the count.
/// </summary>
public enum MONSTERTYPE {

	DRAGON,
	ZOMBIE,
	WEREWOLF,
	ORC,
	MUMMY,
	GHOST,
	SKELETON,
	RABBIT,
	WORM,
	DEMON,
	BAT,
	MRABBIT,
	SLIME,
	SNAIL,
	SKELETON_ARCHER,
	SKELETON_WARRIOR,
	SKELETON_WIZARD,
	FOREST_GUARDIAN,
	MAGMA_DEMON,
	BOSS_WOLF,
	BOSS_DEMON,
	BOSS_DEATHKNIGHT,
	BOSS_NECROMANCER,
	BOSS_DRAGON,
	BOSS_RICH,
	TOTAL
}
