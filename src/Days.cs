/*
 * Holds inspector-assigned references for one day's reward display: two labels plus scale and fade
 * tweens for both success objects.
 */
using UnityEngine;
public class Days : MonoBehaviour {
	public GameObject Success;
	public GameObject SuccessNew;
	public UILabel Bonus;
	public UILabel DayNumber;
	public TweenScale SuccessTweenScale;
	public TweenAlpha SuccessTweenAlpha;
	public TweenScale SuccessTweenScaleNew;
	public TweenAlpha SuccessTweenAlphaNew;
}
