/*
 * Hides its object once its TweenAlpha has become disabled; when there is no TweenAlpha, the
 * checker simply turns itself off.
 */
using UnityEngine;

public class BlindChecker : MonoBehaviour
{
    TweenAlpha tween;

    void Start()
    {
        tween = gameObject.GetComponent<TweenAlpha>();
    }

    void Update()
    {
        if (tween != null)
        {
            if (tween.enabled == false)
            {
                gameObject.gameObject.active = false;
            }
        }
        else
        {
            enabled = false;
        }
    }
}
