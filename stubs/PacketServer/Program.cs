// Stands in for the game's packet server: takes one ADID_PACKET per TCP connection on 127.0.0.1 and prints its fields.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

static class Program
{
	static void Main(string[] args)
	{
		string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		int port = string.IsNullOrEmpty(portText) ? 7777 : int.Parse(portText);
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("packet server listening on 127.0.0.1:" + port);
		while (true)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			using (MemoryStream bytes = new MemoryStream())
			{
				try
				{
					client.ReceiveTimeout = 5000;
					client.GetStream().CopyTo(bytes);
				}
				catch (IOException e)
				{
					Console.WriteLine("read failed: " + e.Message);
					continue;
				}
				ADID_PACKET packet = new ADID_PACKET();
				if (packet.FromByteArray(bytes.ToArray()))
				{
					Console.WriteLine("packet " + packet.packetType + " device " + packet.deviceType + " package " + packet.PackageName()
						+ " event " + packet.CompleteCode() + " user " + packet.UserADID());
				}
			}
		}
	}
}
