/*
 * Holds inspector-assigned UI references for a mission row; Start does nothing.
 */
using UnityEngine;

public class NormalMissionObjects : MonoBehaviour
{
    public UIGrid grid;
    public GameObject segment;
    public UILabel segmentTitle;
    public GameObject ON;
    public GameObject OFF;

    private void Start()
    {
    }
}
