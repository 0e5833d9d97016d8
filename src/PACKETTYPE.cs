/// <summary>
/// Two message kinds, with ADID at 0 and IAP at 1.
/// </summary>
public enum PACKETTYPE {

	ADID,
	IAP
}
