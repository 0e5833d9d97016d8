/*
 * Holds scene references to the popup panels and their labels, buttons, toggles and sprites, and
 * hands them out through a static Instance that finds or creates the one component. The class
 * never sets these fields itself, and Start is empty.
 */
using UnityEngine;

public class PopupObjects : MonoBehaviour {

	public GameObject popupBG;
	public UIPanel Upgrade;
	public UIPanel SelectStage;
	public UISprite[] SelectStageLocks;
	public UIButton[] SelectStageButtons;
	public UIPanel ReadyStage;
	public UILabel ReadyStageExp;
	public UIToggle ReadyStageItemPower;
	public UIToggle ReadyStageItemRecovery;
	public UIToggle ReadyStageItemAtomic;
	public UIPanel Button2;
	public UIButton Button2Ok;
	public UIButton Button2Cancel;
	public UILabel[] Button2OkLabel;
	public UILabel[] Button2CancelLabel;
	public UILabel[] Button2Title;
	public UILabel[] Button2Content;
	public UIPanel Button1;
	public UIButton Button1Ok;
	public UILabel[] Button1OkLabel;
	public UILabel[] Button1Title;
	public UILabel[] Button1Content;
	public UIPanel Button0;
	public UILabel[] Button0OkLabel;
	public UILabel[] Button0Title;
	public UILabel[] Button0Content;
	public UIPanel LevelUP;
	public UIPanel EndStage;
	public UILabel EndStageLabelScore;
	public UILabel EndStageLabelGold;
	public UILabel EndStageLabelKill;
	public UILabel EndStageLabelTime;
	public UIPanel FailStage;
	public UILabel FailStageLabelScore;
	public UILabel FailStageLabelGold;
	public UILabel FailStageLabelKill;
	public GameObject FailStageBtnAdReplay;
	public UIPanel Infomation;
	public UILabel InfomationLabel;
	public UIPanel ChronicArt;
	public UIPanel Shop;
	public UIPanel DayBonus;
	public Days DayBonusBox;
	public UIPanel MissionSelecter;
	public UIPanel DayMission;
	public GameObject DayMissionOriginal;
	public UIPanel NormalMission;
	public UIPanel RankSelecter;
	public UIPanel SocialsService;
	public UIPanel insPopups;
	static PopupObjects _instance = null;
	/// <summary>
	/// Resolves the single PopupObjects lazily: the cached one if there is one, else the first
	/// found in the loaded scenes, else a new GameObject carrying this component.
	/// </summary>
	public static PopupObjects Instance
	{
		get
		{
			if(_instance == null)
			{
				// A destroyed Unity object compares equal to null, so the search runs again after
				// the cached component is destroyed.
				_instance = (PopupObjects)FindObjectOfType(typeof(PopupObjects));
				if(_instance == null){
					// A component created here has every UI field null, so callers reading panels
					// from it get null.
					GameObject go = new GameObject();
					go.name = "PopupObjects";
					_instance = go.AddComponent (typeof(PopupObjects)) as PopupObjects;
				}
			}
			return _instance;
		}
	}
	public GameObject waiting;
	public UIPanel paused;

	void Start () {
		
	}
	
}
