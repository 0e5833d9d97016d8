/*
 * Posts the stage's skill events to Google Analytics (GoogleAnalyticsV4): a skill used, a skill
 * levelled up, each with the skill's name and level.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
	public static AnalyticsManager instance;

	void Start()
	{
		if(instance == null)
		{
			instance = this;
		}
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}

	public void postUseSkill(string skill, int level)
	{
		GoogleAnalyticsV4.instance.LogEvent("Skill", "Use", skill, level);
	}

	public void postLevelUpSkill(string skill, int level)
	{
		GoogleAnalyticsV4.instance.LogEvent("Skill", "LevelUp", skill, level);
	}
}
