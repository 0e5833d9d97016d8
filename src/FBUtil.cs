/*
 * Builds Graph API picture paths and pulls fields out of JSON responses parsed by MiniJSON's
 * Json.Deserialize. Each reader expects the response to be a top-level JSON object, which it reads
 * as Dictionary<string, object>. The methods are stateless and independent of one another. A
 * missing key yields null, an empty list or no entries, while a present value is cast directly to
 * its expected type.
 */
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

public class FBUtil : ScriptableObject
{
    /// <summary>
    /// Each query part is added only for a non-null argument and starts with "&amp;", and the "?g"
    /// prefix is added only if some part exists. For ID 123 with width 100 and type "square" this
    /// gives "/123/picture?g&amp;width=100&amp;type=square"; with no options it gives
    /// "/123/picture".
    /// </summary>
    public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
    {
        string str = string.Format("/{0}/picture", facebookID);
        string query = width != null ? "&width=" + width : string.Empty;
        query += height != null ? "&height=" + height : string.Empty;
        query += type != null ? "&type=" + type : string.Empty;
        if (query != string.Empty)
        {
            str += "?g" + query;
        }
        return str;
    }

    public static string DeserializeJSONProfileName(string response)
    {
        var result = Json.Deserialize(response) as Dictionary<string, object>;
        object temp;
        string tempName = null;
        // A missing "name" leaves the result null; the ID reader below follows the same pattern
        // with "id".
        if (result.TryGetValue("name", out temp))
        {
            tempName = (string)(temp);
        }

        return tempName;
    }

    public static string DeserializeJSONProfileID(string response)
    {
        var result = Json.Deserialize(response) as Dictionary<string, object>;
        object temp;
        string tempID = null;
        if (result.TryGetValue("id", out temp))
        {
            tempID = (string)(temp);
        }

        return tempID;
    }

    public static List<object> DeserializeScores(string response)
    {
        var result = Json.Deserialize(response) as Dictionary<string, object>;
        object temp;
        List<object> score = new List<object>();

        // Returns the "data" array when it is present, otherwise the empty list created above, so
        // callers can iterate without a null check.
        if (result.TryGetValue("data", out temp))
        {
            score = (List<object>)temp;
        }
        return score;
    }

    /// <summary>
    /// Expects friends.data to be an array of objects, each with id, name and picture.data.url.
    /// Info is replaced with a new list before parsing, so it is empty rather than null when
    /// "friends" is absent.
    /// </summary>
    public static void DeserializeJSONFriends(string response, out List<FriendInfo> Info)
    {
        var result = Json.Deserialize(response) as Dictionary<string, object>;

        Info = new List<FriendInfo>();

        object temp;
        List<object> info = new List<object>();

        if (result.TryGetValue("friends", out temp))
        {
            List<object> Data = (List<object>)((Dictionary<string, object>)temp)["data"];
            for (int i = 0; i < Data.Count; i++)
            {
                FriendInfo fInfo = new FriendInfo();
                Dictionary<string, object> fInfoObj = (Dictionary<string, object>)Data[i];
                object ID;
                fInfoObj.TryGetValue("id", out ID);
                object Name;
                fInfoObj.TryGetValue("name", out Name);
                object picture;
                fInfoObj.TryGetValue("picture", out picture);

                object url;
                Dictionary<string, object> pictureData = (Dictionary<string, object>)((Dictionary<string, object>)picture)["data"];
                pictureData.TryGetValue("url", out url);

                fInfo.ID = ID.ToString();
                fInfo.Name = Name.ToString();
                fInfo.FaceUrl = url.ToString();
                // Every parsed friend starts as not using the app and as invitable.
                fInfo.UseApp = false;
                fInfo.AbleInvite = true;
                
                Debug.Log("bklist ID = " + fInfo.ID.ToString());
                Debug.Log("bklist Name = " + fInfo.Name.ToString());
                Debug.Log("bklist URL = " + fInfo.FaceUrl.ToString());

                Info.Add(fInfo);
            }
        }
    }

    public static string DeserializeJSONPictureURL(string response)
    {
        var result = Json.Deserialize(response) as Dictionary<string, object>;
        object temp;
        object url;
        List<object> score = new List<object>();
        
        // Returns picture.data.url as a string, or null when either "picture" or "url" is missing.
        if (result.TryGetValue("picture", out temp))
        {
            Dictionary<string, object> data = (Dictionary<string, object>)((Dictionary<string, object>)temp)["data"];

            if (data.TryGetValue("url", out url))
            {
                Debug.Log("bklist url 추출완료!" + (string)url);
                return (string)url;
            }
        }
        else
            return null;
        return null;
    }
}
