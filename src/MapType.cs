/// <summary>
/// Names the maps; TOTAL comes last, so its value equals the map count, 7.
/// </summary>
public enum MAPTYPE {

	SNOW,
	CURSE,
	CEMETERY,
	MAPLE,
	NORMAL,
	RED,
	DESERT,
	TOTAL

}
