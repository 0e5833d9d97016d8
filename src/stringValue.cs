/*
 * Plain pair of text fields, one per language, with no behavior.
 */
using UnityEngine;

public class stringValue
{
	public string KorValue;
	public string EngValue;
}
