/*
 * Resolves serialized type names only to the four packet types, matching full name and assembly
 * simple name; any other name throws SerializationException.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

public class AllowAllAssemblyVersionsDeserializationBinder : SerializationBinder
{
	static readonly Type[] packetTypes = { typeof(ADID_PACKET), typeof(BASE_PACKET), typeof(DEVICETYPE), typeof(PACKETTYPE) };

	public override Type BindToType(string assemblyName, string typeName)
	{
		// Keeps only the simple name, dropping version, culture and key token, so any assembly
		// version matches.
		string name = new AssemblyName(assemblyName).Name;
		foreach (Type type in packetTypes)
		{
			if (type.FullName == typeName && type.Assembly.GetName().Name == name)
			{
				return type;
			}
		}
		throw new SerializationException("Not a packet type: " + typeName);
	}
}
