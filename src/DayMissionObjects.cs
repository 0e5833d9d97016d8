/*
 * Holds inspector references for a grid, segment, title label and on/off objects.
 */
using UnityEngine;


public class DayMissionObjects : MonoBehaviour {

	public UIGrid grid;
	public GameObject segment;
	public UILabel segmentTitle;
	public GameObject ON;
	public GameObject OFF;


	// Use this for initialization
	void Start () {
	
	
	}
}
