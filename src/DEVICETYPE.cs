/*
 * Names device platforms: ANDROID is 0, IOS is 1, and EDIT is fixed at 9.
 */
using UnityEngine;

public enum DEVICETYPE
{
    ANDROID,
    IOS,
    EDIT = 9
}
