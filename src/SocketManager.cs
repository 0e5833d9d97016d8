/*
 * Reports game events (install, level-up, purchase amount) over TCP to host:port, each tagged with
 * packageName and a per-device id kept in PlayerPrefs. Each Send builds an ADID_PACKET, connects,
 * writes it once and closes; a failure is only logged.
 */
using UnityEngine;
using System.Globalization;
using System.Net.Sockets;

public class SocketManager : MonoBehaviour
{
	public static SocketManager instance;

	public string host = "127.0.0.1";
	public int port = 7777;
	const int connectTimeout = 200;
	const string packageName = "com.jallerel.swings";

	void Start()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void OnDestroy()
	{
		instance = null;
	}

	public void SendInstalled()
	{
		Send("INSTALLED");
	}

	public void SendLevelUp(int level)
	{
		Send("LEVELUP:" + level);
	}

	public void SendBuyer(float amount)
	{
		// Invariant culture writes 1.5 as "1.5", not "1,5", on any device locale.
		Send("BUYER:" + amount.ToString(CultureInfo.InvariantCulture));
	}

	string UserID()
	{
		string id = PlayerPrefs.GetString("ADID", "");
		// The first call makes and stores a GUID, so every later send reuses that id.
		if (id.Length == 0)
		{
			id = System.Guid.NewGuid().ToString();
			PlayerPrefs.SetString("ADID", id);
		}
		return id;
	}

	void Send(string code)
	{
		try
		{
			byte[] bytes = new ADID_PACKET(packageName, code, UserID()).ToByteArray();
			using (TcpClient client = new TcpClient())
			{
				// After connectTimeout milliseconds (200) without a connection the event is
				// dropped, not retried.
				if (!client.ConnectAsync(host, port).Wait(connectTimeout))
				{
					Debug.Log("SocketManager: no answer from " + host + ":" + port + ", " + code + " not sent");
					return;
				}
				client.GetStream().Write(bytes, 0, bytes.Length);
			}
		}
		catch (System.Exception e)
		{
			Debug.Log("SocketManager: " + host + ":" + port + " " + e.GetBaseException().Message + ", " + code + " not sent");
		}
	}
}
