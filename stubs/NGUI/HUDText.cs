// Stands in for NGUI's HUDText add-on (HUDText, UIFollowTarget): floating numbers over a target.
// Nothing is drawn: HUDText prints each value it is given.
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public void Add(object value, Color c, float stayDuration) { Debug.Log("HUD " + value); }
}

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
}
