// Stands in for the Igaworks plugin for Android (IgaworksUnityAOS): LiveOps pop-ups are printed.
using UnityEngine;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static class LiveOps
		{
			public static void showPopUp(string spaceKey) { Debug.Log("Igaworks LiveOps: pop-up " + spaceKey); }
		}
	}
}
