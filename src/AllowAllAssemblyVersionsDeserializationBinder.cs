using System;
using System.Reflection;
using System.Runtime.Serialization;

public class AllowAllAssemblyVersionsDeserializationBinder : SerializationBinder
{
	public override Type BindToType(string assemblyName, string typeName)
	{
		string name = new AssemblyName(assemblyName).Name;
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			if (assembly.GetName().Name == name)
			{
				Type type = assembly.GetType(typeName);
				if (type != null)
				{
					return type;
				}
			}
		}
		return Type.GetType(typeName + ", " + name);
	}
}
