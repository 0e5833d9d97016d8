/*
 * Tests that each game event reaches a packet server as its own TCP connection and parses as an
 * ADID packet, and that failed connections are logged. Each test starts from a fresh temporary
 * data folder and records the engine log in a list. The first test listens on loopback, boots the
 * opening scene pointed at that port, then accepts one connection per event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

// Issue 14: SocketManager's packets reaching a packet server on loopback.
public class PacketTests : IDisposable
{
	/// <summary>
	/// A new GUID in the folder name keeps each test instance's saved data apart from every other
	/// run.
	/// </summary>
	readonly string data = Path.Combine(Path.GetTempPath(), "packettest-" + Guid.NewGuid().ToString("N"));
	readonly List<string> log = new List<string>();

	public PacketTests()
	{
		Settings.DataDir = data;
		Engine.Reset();
		// The log is captured from the start so the tests can count logged lines.
		Engine.Log = log.Add;
	}

	public void Dispose()
	{
		Engine.Reset();
		Engine.Log = Console.WriteLine;
		Settings.Load();
		// The folder is deleted recursively and only when something created it.
		if (Directory.Exists(data)) Directory.Delete(data, true);
	}

	// The first scene holds Example and the SocketManager, pointed at the server port setting.
	void Client(int port)
	{
		Settings.ServerPort = port;
		// Booting comes before the log hook is set again, so later messages land in the list even
		// if booting replaced the hook.
		GamePlayer.Boot("Logo2");
		Engine.Log = log.Add;
	}

	[Fact]
	public void ExampleSendsThreeEventsToTheServer()
	{
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		try
		{
			Client(((IPEndPoint)server.LocalEndpoint).Port);
			Engine.Run(1f);
			List<string> events = new List<string>();
			// Each queued connection carries exactly one packet. CopyTo reads until the client
			// closes, so one connection gives one whole packet.
			while (server.Pending())
			{
				using (TcpClient client = server.AcceptTcpClient())
				using (MemoryStream bytes = new MemoryStream())
				{
					client.GetStream().CopyTo(bytes);
					ADID_PACKET packet = new ADID_PACKET();
					Assert.True(packet.FromByteArray(bytes.ToArray()));
					Assert.Equal(PACKETTYPE.ADID, packet.packetType);
					Assert.Equal("com.jallerel.swings", packet.PackageName());
					Assert.Equal(PlayerPrefs.GetString("ADID", ""), packet.UserADID());
					events.Add(packet.CompleteCode());
				}
			}
			// The order of accepted connections must be the order the events were sent.
			Assert.Equal(new[] { "INSTALLED", "LEVELUP:15", "BUYER:100" }, events);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ServerThatDoesNotAnswerIsLogged()
	{
		// The listener is started and stopped only to get a free port that nothing answers on.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		Client(port);
		Engine.Run(1f);
		// The three events each fail separately, so three log lines carry the address prefix.
		Assert.Equal(3, log.FindAll(line => line.StartsWith("SocketManager: 127.0.0.1:" + port)).Count);
	}

	[Fact]
	public void FromByteArrayRefusesEmptyInput()
	{
		Assert.False(new ADID_PACKET().FromByteArray(new byte[0]));
		Assert.False(new ADID_PACKET().FromByteArray(null));
	}

	[Fact]
	public void FromByteArrayBindsOnlyThePacketsOwnTypes()
	{
		AllowAllAssemblyVersionsDeserializationBinder binder = new AllowAllAssemblyVersionsDeserializationBinder();
		Assert.Equal(typeof(ADID_PACKET), binder.BindToType("Game, Version=9.9.9.9", "ADID_PACKET"));
		// Any type other than the packet's own, such as Uri, is refused with a
		// SerializationException.
		Assert.Throws<SerializationException>(() => binder.BindToType(typeof(Uri).Assembly.FullName, typeof(Uri).FullName));
	}
}
