/*
 * Sets the attached UILabel's text from Language by address, unless address is zero.
 */
using UnityEngine;

public class LabelValue : MonoBehaviour 
{
	public int address = 0;
	


	void Start () 
	{
		if(address == 0)
			return;

		UILabel label = GetComponent<UILabel>();
		label.text = Language.Instance.GetString(address);
	}



}
