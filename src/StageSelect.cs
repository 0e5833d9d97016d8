/*
 * Unity component exposing Inspector-editable public fields; its Start and Update methods are
 * empty.
 */
using UnityEngine;

public class StageSelect : MonoBehaviour
{
	public GameObject root;
	public UILabel[] StageContent;
	
	// Use this for initialization
	void Start () {
	} 
	
	// Update is called once per frame
	void Update () {
	}
}
