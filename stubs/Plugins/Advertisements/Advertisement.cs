// Stands in for Unity Ads (UnityEngine.Advertisements): an ad is always ready; showing one prints
// that it was shown and reports it watched to the end (ShowResult.Finished).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady() { return true; }

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Ads: an ad was shown" + (string.IsNullOrEmpty(placementId) ? "" : " (" + placementId + ")") + " and watched to the end");
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
