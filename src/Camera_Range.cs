/*
 * Runs once in Start and shrinks the camera viewport so its width-to-height ratio is 1.7777778,
 * centred with bars on either side.
 */
using UnityEngine;

public class Camera_Range : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		float targetAspect = 1.7777778f;
		float screenAspect = (float)Screen.width / (float)Screen.height;
		float scaleheight = screenAspect / targetAspect;
		Camera camera = GetComponent<Camera>();
		
		// On a 4:3 screen, 1.3333/1.7778 gives 0.75, so the view is full width, 0.75 high and
		// starts at y 0.125. Wider screens narrow the width instead.
		if (scaleheight < 1.0f)
		{
			Rect Range= camera.rect;
			Range.width = 1.0f;
			Range.height = scaleheight;
			Range.x = 0;
			Range.y = (1.0f - scaleheight) / 2.0f;
			camera.rect = Range;
		}
		else
		{
			float ScaleWidth=1/scaleheight;
			Rect Range= camera.rect;
			Range.width = ScaleWidth;
			Range.height = 1.0f;
			Range.x = (1.0f - ScaleWidth) / 2.0f;
			Range.y = 0;
			camera.rect = Range;
		}
	}
}
