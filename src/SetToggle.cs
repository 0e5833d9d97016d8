/*
 * Copies the toggle's checked state into one of three InGameData flags chosen by toggleType; the
 * ATOMIC toggle sets chargeUP.
 */
using Parse;
using System.Xml.Serialization;
using Facebook;
using LitJson;
using UnityEngine;

public class SetToggle : MonoBehaviour
{
	public UIToggle toggle;
	public TOGGLE toggleType;

	public void ChangeToggle ()
	{
		switch(toggleType)
		{
		case TOGGLE.POWER:
			InGameData.instance.powerUP = toggle.value;
			break;
			
		case TOGGLE.RECOVERY:
			InGameData.instance.recoveryUP = toggle.value;
			break;
			
		case TOGGLE.ATOMIC:
			InGameData.instance.chargeUP = toggle.value;
			break;
		}
	}
}
