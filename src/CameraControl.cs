/*
 * Follows the player at a fixed offset and zooms every listed orthographic camera between sizes 8
 * and 10. ProcessSwing moves stateChangeCount within [0, 2] and, at either bound, asks for a zoom
 * out or in. LateUpdate then eases size by 3 per second through the IN_OUT or OUT_IN state, and
 * SetState forces a transition directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraControl : MonoBehaviour {

	public static CameraControl instance;

	public GameObject Player;

	public List<GameObject> Balls;

	public List<Camera> Cameras;
	public Vector3 vecCameraPosition;
    public Vector3 vecPosition;
	
	public float size;
	public float leftTime;
	public float LengthTime;
	public enum STATE
	{
		IN, IN_OUT, OUT, OUT_IN
	}
    public STATE state;
    public float stateChangeCount;
	
	// Use this for initialization
	void Start () {

		if(instance == null)
        {
            instance = this;
        }
		size = 8.0f;

        state = STATE.IN;
	}

    void Destroy()
    {
        instance = null;
    }

	public void ProcessSwing(bool swinging)
	{
        if( swinging && state != STATE.OUT )
        {
            // Dividing by WeaponNumber means that with 2 weapons each call adds half the frame
            // time, so reaching 2 takes twice as many calls.
            stateChangeCount += Time.deltaTime / StaticObjectBridge.instance.Player.WeaponNumber;
        }
        else if( !swinging && state != STATE.IN )
        {
            stateChangeCount -= Time.deltaTime / StaticObjectBridge.instance.Player.WeaponNumber;
        }

        if (stateChangeCount > 2.0f)
        {
            stateChangeCount = 2.0f;
            // size is compared with exactly 8 and 10, values that LateUpdate's clamps set, so a
            // zoom that has already finished goes straight to OUT or IN.
            if(size == 10.0f)
            {
                state = STATE.OUT;
            }
            else
            {
                state = STATE.IN_OUT;
            }
        }
        else if( stateChangeCount < 0 )
        {
            stateChangeCount = 0;
            if (size == 8.0f)
            {
                state = STATE.IN;
            }
            else
            {
                state = STATE.OUT_IN;
            }
        }
        
	}
    
	public void LateUpdate()
	{
        transform.position = Player.transform.position + vecCameraPosition;

		if(state == STATE.IN)
		{
			size = 8.0f;

		}
		else if(state == STATE.IN_OUT)
		{
			// Going from 8 to 10 at 3 per second takes about 0.67 seconds.
			size += Time.deltaTime * 3.0f;
			if(size > 10.0f)
			{
				state = STATE.OUT;
				size = 10.0f;
			}
		}
		else if(state == STATE.OUT)
		{
			size = 10.0f;
			
		}
		else 
		{
			size -= Time.deltaTime * 3.0f;
			if(size < 8.0f)
			{
				state = STATE.IN;
				size = 8.0f;
			}
		}

        for (int index = 0; index < Cameras.Count; index++)
        {
            Cameras[index].orthographicSize = size * 1.0f ;
        }
	}

    public void SetState(bool zoomOut)
    {
        if( zoomOut )
        {
            state = STATE.IN_OUT;
        }
        else if (!zoomOut)
        {
            state = STATE.OUT_IN;
        }
    }
}
