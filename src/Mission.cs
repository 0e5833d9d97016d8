/// <summary>
/// Plain data record: three text fields, a float value and an ID string, with no behavior.
/// </summary>
public class Mission
{
	public string title;

	public string expl;

	public string getExpl;

	public float getValue;

	public string gpsID;
}
