/*
 * Two choices, Self and All, with Self as the default zero value.
 */
using UnityEngine;

public enum CloseType
{
	Self,
    All
}
