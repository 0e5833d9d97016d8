/*
 * Holds three strings, a float and an int for other components to read.
 */
using UnityEngine;

public class Values : MonoBehaviour 
{

	public string strValue1;
	public string strValue2;
	public string strValue3;
	public float floatValue;
	public int intValue;

	void Start () 
	{
	}
	

	void Update () 
	{
	
	}
}
