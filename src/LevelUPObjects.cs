/*
 * Holds inspector references to a grid and two object arrays.
 */
using UnityEngine;
public class LevelUPObjects : MonoBehaviour {
	
	public UIGrid Grid;
	public GameObject [] Basic;
	public GameObject [] Skill;
	
}
