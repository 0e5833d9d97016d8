/*
 * Gives the direction a scrolling background flows, with NONE as the default.
 */
using UnityEngine;

//배경 움직임에 대해서 
public enum AnimationFlow
{
	NONE, 	//기본은 영향 없음
	LEFT_RIGHT, 	//왼쪽 -> 오른쪽으로 흐름
	RIGHT_LEFT,		//오른쪽 -> 왼쪽으로 흐름
	TOP_BOTTOM, 	//위쪽 -> 아래쪽으로 흐름
	BOTTOM_TOP 		//아래쪽 -> 위쪽으로 흐름
}
