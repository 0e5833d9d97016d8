/*
 * Stretches the NGUI sprite to the screen's aspect ratio at its current height, adds a margin of
 * 20 to the width and 10 to the height, and shifts it 5 left and 5 up.
 */
using UnityEngine;

public class FixFullScreen : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		UISprite sprite = GetComponent<UISprite>();

		float screenHeight = Screen.height;
		float screenWidth = Screen.width;
		// For example, a sprite height of 600 on a 1280x720 screen gives a rate of 0.833 and a
		// width of 1066, which is set to 1086.
		float spriteRate = sprite.height / screenHeight;
		float spriteWidth = screenWidth * spriteRate;
		Vector3 tempPos = sprite.transform.localPosition;
		tempPos.x -= 5;
		tempPos.y += 5;
		sprite.transform.localPosition = tempPos;
		sprite.width = (int)spriteWidth+20;
		sprite.height = sprite.height + 10;
	}
}
