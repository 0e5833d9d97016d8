/// <summary>
/// Names the maps in the stage select's island order (Wildness … Curse), by which the missions and
/// the opened stages are numbered; TOTAL comes last, so its value equals the map count, 7.
/// </summary>
public enum MAPTYPE {

	NORMAL,
	MAPLE,
	SNOW,
	DESERT,
	CEMETERY,
	RED,
	CURSE,
	TOTAL

}
