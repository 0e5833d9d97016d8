/*
 * Holds one friend's ID, name, picture URL and invite flags. Friends sort by Name, using
 * culture-sensitive string comparison.
 */
using UnityEngine;

public class FriendInfo : System.IComparable<FriendInfo>
{
	public string ID;
    public string Name;
    public string FaceUrl;
    public bool UseApp = false;
	public bool AbleInvite = true;

    public int CompareTo(FriendInfo infoToCompare)
    {
        return Name.CompareTo(infoToCompare.Name);
    }
	
}
