/*
 * Keeps the screen orientation matched to how the device is held, polling the device orientation
 * every frame and setting the matching screen orientation for landscape and portrait in both
 * directions.
 */
using UnityEngine;

public class CrystalSlimline : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Other device readings, such as face up, face down or unknown, match no branch and leave
		// the screen orientation as it was.
		if(Input.deviceOrientation==DeviceOrientation.LandscapeLeft)
		{
			if(Screen.orientation!=ScreenOrientation.LandscapeLeft)
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
		}

		if(Input.deviceOrientation==DeviceOrientation.LandscapeRight)
		{
			if(Screen.orientation!=ScreenOrientation.LandscapeRight)
			{
				Screen.orientation = ScreenOrientation.LandscapeRight;
			}
		}
		
		if(Input.deviceOrientation==DeviceOrientation.Portrait)
		{
			if(Screen.orientation!=ScreenOrientation.Portrait)
			{
				Screen.orientation = ScreenOrientation.Portrait;
			}
		}
		
		if(Input.deviceOrientation==DeviceOrientation.PortraitUpsideDown)
		{
			if(Screen.orientation!=ScreenOrientation.PortraitUpsideDown)
			{
				Screen.orientation = ScreenOrientation.PortraitUpsideDown;
			}
		}
		
	}
}
