// Stands in for the Google Analytics plugin (GoogleAnalyticsV4): hits are printed and kept in `hits`
// instead of being sent.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static GoogleAnalyticsV4 instance;

	public readonly List<string> hits = new List<string>();

	void Awake()
	{
		if (instance == null) instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public void LogScreen(string title) { Hit("screen " + title); }

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Hit("event " + eventCategory + "/" + eventAction + "/" + eventLabel + " = " + value);
	}

	void Hit(string hit)
	{
		hits.Add(hit);
		Debug.Log("Analytics: " + hit);
	}
}
