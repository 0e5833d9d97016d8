/*
 * Static log wrappers over Unity's Debug: some forward a prefixed message to Log, LogError or
 * LogWarning, LogBreakManager pauses the editor, and four have empty bodies.
 */
using UnityEngine;

public class DebugEX : MonoBehaviour {


	static public void LogParser(string _str)
	{
	}

	static public void LogProgress(string _str)
	{
		Debug.Log("LogProgress" + _str);
	}

	static public void LogProudnet(string _str)
	{
		Debug.Log("LogProudnet" + _str);
	}

	static public void LogNGUI(string _str)
	{
		Debug.Log("LogNGUI" + _str);
	}


	/// <summary>
	/// Empty, so AnimationTable's parse traces are discarded, though their argument strings are
	/// still built.
	/// </summary>
	static public void LogEngineParser(string _str)
	{
	}

	static public void LogFPSManager(string _str)
	{
	}
	
	static public void LogUIManager(string _str)
	{
	}

	static public void LogInGameUIManager(string _str)
	{
		Debug.Log("LogInGameUIManager Message : " + _str);
	}

	static public void LogBreakManager()
	{
		Debug.Break();
	}

	static public void LogErrorManager(string str)
	{
		Debug.LogError("LogErrorManager Message : " + str);
	}

	static public void LogWarningManager(string str)
	{
		Debug.LogWarning("LogWarningManager Message : " + str);
	}
}
