/*
 * Makes a light flicker around its starting intensity by taking the largest of three sine waves
 * with different frequencies each frame.
 */
using UnityEngine;

public class LightPosition : MonoBehaviour {
	private float StartPosition;
	public float MovePosition;
	private float fTime;
	public float Seed1;
	public float Seed2;
	public float Seed3;

	// Use this for initialization
	void Start () {
		StartPosition = GetComponent<Light> ().intensity;
	}
	
	// Update is called once per frame
	void Update () {
		float fValue = 0f;

		// Time runs eight times faster than real time; with start 1, MovePosition 0.2 and a top
		// sine of 0.5, intensity becomes 1.1.
		fTime += Time.deltaTime * 8f;

		float firstValue = Mathf.Sin(fTime * Seed1);
		float secondValue = Mathf.Sin (fTime * Seed2);
		float thirdValue = Mathf.Sin (fTime * Seed3);
		if (firstValue > secondValue && firstValue > thirdValue) {
			fValue = StartPosition + firstValue * MovePosition;
		} else if(secondValue > firstValue && secondValue > thirdValue) {
			fValue = StartPosition + secondValue * MovePosition;
		} else {
			fValue = StartPosition + thirdValue * MovePosition;
		}
		GetComponent<Light> ().intensity = fValue;
	}
}
