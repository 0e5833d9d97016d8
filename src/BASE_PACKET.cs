/*
 * The serializable header holding a packet's device type and packet type.
 */
using System;

[Serializable]
public class BASE_PACKET
{
	public DEVICETYPE deviceType;
	public PACKETTYPE packetType;
}
