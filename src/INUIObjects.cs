/*
 * Holds the in-game HUD's references (set by the scene): the boss HP bar, the vibration label, the
 * coin labels and their tween, the next-stage banner, and the six skill buttons with their
 * colliders, which LevelUPManager.RenewSKillButton enables once a skill is learned.
 */
using UnityEngine;

public class INUIObjects : MonoBehaviour
{
	public static INUIObjects instance;

	public UIProgressBar bossHPBar;
	public UILabel labelVibState;
	public UILabel[] labelCoin;
	public UITweener tweenCoin;
	public GameObject nextStage;

	public UIButton btnTimeSlow;
	public UIButton btnBoomerang;
	public UIButton btnBigMode;
	public UIButton btnAllAttack;
	public UIButton btnShield;
	public UIButton btnHealing;

	public Collider colliderTimeSlow;
	public Collider colliderBoomerang;
	public Collider colliderBigMode;
	public Collider colliderAllAttack;
	public Collider colliderShield;
	public Collider colliderHealing;

	void Awake()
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
}
