/*
 * Empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{

    private void Start()
    {
    }

    private void Update()
    {
    }
}
