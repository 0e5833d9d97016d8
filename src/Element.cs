/*
 * Names the elements, with None first so the default value has none.
 */
using UnityEngine;

public enum ELEMENT {
	None, Fire, Ice, Electric, Dark, Air
}
