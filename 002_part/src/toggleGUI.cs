/*
 * Switches between the play view and the editor view. toggleGUIButtons slides the control and
 * interface GUIs, swaps which camera renders and sets GameData.Mode, while editorShowing records
 * which view is current.
 */
using UnityEngine;

public class toggleGUI : MonoBehaviour {

	public GameObject 		controlGui;
	public GameObject		interfaceGui;
	public Camera			actionCamera;
	public Camera			editorCamera;
	public Camera			editorCameraPersp;
	int 					editorShowing = 0;
	float					editorCameraInitX;
	
	// Use this for initialization
	void Start () {
		// Keeps the horizontal offset between the cameras, so the editor camera can later be
		// placed at that same offset from wherever the action camera has moved.
		editorCameraInitX = actionCamera.transform.position.x - editorCamera.transform.position.x;
		
	}
	
	void toggleGUIButtons() {
		print ("toggle");

	   if(editorShowing == 0) {
			AnimatePosition.Do(controlGui, EZAnimation.ANIM_MODE.By, new Vector3(0f,-100,0), EZAnimation.backIn, 0.4f, 0f, null, null);
			// The editor camera is only enabled when this slide finishes, through the callback
			// overload of switchCamera.
			AnimatePosition.Do(interfaceGui, EZAnimation.ANIM_MODE.By, new Vector3(0f,100,0),EZAnimation.backIn, 0.4f, 0f, null, switchCamera);
			editorShowing = 1;
			editorCamera.transform.position = new Vector3(actionCamera.transform.position.x - editorCameraInitX,editorCamera.transform.position.y,editorCamera.transform.position.z); //hack camera position tied to action camera
			GameData.Mode = GameData.GameStatus.Editor;
		} else {
			// SEND SWITCH TO PLAYER(ACTION) VIEW!!
			switchCamera();
			
			// On the way back the cameras swap at once, and both GUIs wait 0.4 seconds before
			// sliding back by the same 100 units.
			AnimatePosition.Do(controlGui, EZAnimation.ANIM_MODE.By, new Vector3(0f,100f,0), EZAnimation.backOut, 0.4f, 0.4f, null, null);
			AnimatePosition.Do(interfaceGui, EZAnimation.ANIM_MODE.By, new Vector3(0f,-100f,0),EZAnimation.backOut, 0.4f, 0.4f, null, null);
			editorShowing = 0;
			GameData.Mode = GameData.GameStatus.Game;
			
		}
	}
	
	void switchCamera() {
			actionCamera.GetComponent<Camera>().enabled = true;
			editorCamera.GetComponent<Camera>().enabled = false;
	}
	
	/// <summary>
	/// This overload is the animation-finished callback and does the reverse of the parameterless
	/// overload.
	/// </summary>
	void switchCamera(EZAnimation del) {
			actionCamera.GetComponent<Camera>().enabled = false;
			editorCamera.GetComponent<Camera>().enabled = true;
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
