/*
 * Holds the upgrade popup's widgets: for each of eight stats a level label, a value label and a
 * progress bar, plus a root object and a gold label. UpgradeManager.SyncData gets this component
 * from PopupManager and writes all of these. OnDestroy does nothing.
 */
using UnityEngine;

public class UpgradeObjects : MonoBehaviour {

	public GameObject root;
	public UILabel LvHP;
	public UILabel ValueHP;
	public UIProgressBar progressHP;
	public UILabel LvRecovery;
	public UILabel ValueRecovery;
	public UIProgressBar progressRecovery;
	public UILabel LvSpeed;
	public UILabel ValueSpeed;
	public UIProgressBar progressSpeed;
	public UILabel LvAtomic;
	public UILabel ValueAtomic;
	public UIProgressBar progressAtomic;
	public UILabel LvPower;
	public UILabel ValuePower;
	public UIProgressBar progressPower;
	public UILabel LvCritical;
	public UILabel ValueCritical;
	public UIProgressBar progressCritical;
	public UILabel LvBalance;
	public UILabel ValueBalance;
	public UIProgressBar progressBalance;
	public UILabel LvBallSpeed;
	public UILabel ValueBallSpeed;
	public UIProgressBar progressBallSpeed;
	public UILabel LabelGold;

	public void OnDestroy ()
	{

	}
}
