/*
 * Builds a serializable packet carrying a package name, a completion code and a user ADID, tagged
 * with the ADID packet type and a device type taken from the running platform. ToByteArray
 * serializes the whole object with BinaryFormatter. FromByteArray reads such bytes into a
 * temporary instance and copies its fields onto this one, so a receiver can fill an empty packet
 * made with the parameterless constructor.
 */
using UnityEngine;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class ADID_PACKET : BASE_PACKET
{
    private string packageName = null;
    private string completeCode = null;
    private string userADID = null;

    public ADID_PACKET(string packagename, string completecode, string useradid)
    {
        // Any platform other than Android or iOS, such as the editor, maps to EDIT.
        if (Application.platform == RuntimePlatform.Android) { deviceType = DEVICETYPE.ANDROID; }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) { deviceType = DEVICETYPE.IOS; }
        else { deviceType = DEVICETYPE.EDIT; }
        packetType = PACKETTYPE.ADID;
        this.packageName = packagename;
        this.completeCode = completecode;
        this.userADID = useradid;
    }

    /// <summary>
    /// String fields stay null here until FromByteArray fills them.
    /// </summary>
    public ADID_PACKET()
    {
        if (Application.platform == RuntimePlatform.Android) { deviceType = DEVICETYPE.ANDROID; }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) { deviceType = DEVICETYPE.IOS; }
        else { deviceType = DEVICETYPE.EDIT; }
        packetType = PACKETTYPE.ADID;
    }

    public string PackageName() { return packageName; }
    public string CompleteCode() { return completeCode; }
    public string UserADID() { return userADID; }

    public byte[] ToByteArray()
    {
        BinaryFormatter b = new BinaryFormatter();
        using (var ms = new MemoryStream())
        {
            b.Serialize(ms, this);

            return ms.ToArray();
        }

    }

    public bool FromByteArray(byte[] array)
    {
        try
        {
            // Null or empty input is rejected without attempting deserialization.
            if (array == null || array.Length < 1)
            {
                System.Console.WriteLine("Error Package ADID_PACKET");
                return false;
            }

            BinaryFormatter b = new BinaryFormatter();
            // The binder is consulted when resolving the type names recorded in the stream.
            b.Binder = new AllowAllAssemblyVersionsDeserializationBinder();

            MemoryStream ms = new MemoryStream(array);
            // If the stream holds a different type, the cast throws and the catch below returns
            // false.
            ADID_PACKET receive_pkg = (ADID_PACKET)b.Deserialize(ms);

            // Deserialize returns a new object, so its values are copied field by field into this
            // instance.
            deviceType = receive_pkg.deviceType;
            packetType = receive_pkg.packetType;
            packageName = receive_pkg.packageName;
            userADID = receive_pkg.userADID;
            completeCode = receive_pkg.completeCode;
        }

        catch (System.Exception e)
        {
            System.Console.WriteLine(e.ToString());
            return false;
        }

        return true;
    }
}
