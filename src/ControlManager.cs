/*
 * Turns touches on the UI object named "TouchBG" into a joystick direction. Each frame it raycasts
 * every touch through uiCamera. For a hit on TouchBG, it converts the touch into a UI space 2000
 * units tall, measures the offset from the pad position, clamps it to 65 units for the PadPoint
 * knob and stores a flipped ground-plane direction in moveValue. With no such touch, moveValue is
 * zero and the knob returns to the centre. Pausing the app freezes time and opens the pause popup.
 */
using UnityEngine;
using System.Collections;

public class ControlManager : MonoBehaviour
{
    public static ControlManager instance = null;
    public Camera uiCamera;
    public GameObject PadPoint;
    public Vector3 moveValue;
    public int touchID;
    void Start()
    {
        if (instance == null)
        {
            instance = this;
            touchID = -1;
            StartCoroutine(postStart());
        }
    }

    IEnumerator postStart()
    {
        yield return null;

        yield return new WaitForSeconds(2.0f);        
    }

    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Time.timeScale = 0;
            PopupManager.Instance.OpenPause();
        }
    }

    public void OnDestroy()
    {
        instance = null;
    }

    void Update()
    {
        // Reset every frame; if several touches hit the pad, the last one in Input's order wins.
        touchID = -1;

        for (int index = 0; index < Input.touchCount; index++)
        {
            Touch touch = Input.GetTouch(index);
            Ray ray = uiCamera.ScreenPointToRay(touch.position);
            RaycastHit hitObject;

            if (Physics.Raycast(ray, out hitObject, 100.0f))
            {
                if (hitObject.collider.gameObject.name == "TouchBG")
                {
                    touchID = touch.fingerId;
                    // YRate maps screen pixels to a 2000-unit height: on a 1080×1920 screen, YRate
                    // ≈ 1.04 and Xsize = 1125.
                    float YRate = 2000 / (float)Screen.height;
                    float Xsize = Screen.width * YRate;

                    float gap = Xsize / 2.0f;
                    float height = 1000.0f;
                    
                    // Sums the local positions of the collider and its two parents; adding half
                    // the width and 1000 shifts this from a centre origin to the bottom-left
                    // origin of touch coordinates.
                    Vector3 startPos = hitObject.collider.transform.localPosition + hitObject.collider.transform.parent.transform.localPosition + hitObject.collider.transform.parent.transform.parent.transform.localPosition;
                    startPos.x += gap;
                    startPos.y += height;

                    Vector3 endPos = (Vector3)touch.position;
                    endPos *= YRate;

                    Vector3 value = endPos - startPos;

                    // Capping at 65 keeps the knob within 65 units of its rest point at (500,
                    // 500).
                    if(value.magnitude > 65.0f)
                    {
                        value = value.normalized * 65.0f;
                    }

                    Vector3 padPointPos = Vector3.zero;
                    padPointPos.x = 500.0f;
                    padPointPos.y = 500.0f;

                    PadPoint.transform.localPosition = value + padPointPos;

                    moveValue = value.normalized;

                    // Screen y becomes world z and the whole vector is negated, so dragging right
                    // gives moveValue (-1, 0, 0).
                    moveValue.z = moveValue.y;
                    moveValue.y = 0.0f;
                    moveValue *= -1.0f;
                }
            }
        }
        if (touchID == -1)
        {
            moveValue = Vector3.zero;
            Vector3 padPointPos = Vector3.zero;
            padPointPos.x = 500.0f;
            padPointPos.y = 500.0f;

            PadPoint.transform.localPosition = padPointPos;
        }
    }
}
