/*
 * Turns a held left mouse button or touch into calls on the PlayerScript on the same object.
 * Holding still makes the player duck, and sideways movement from frame to frame makes it balance.
 * Drifting more than 20 pixels from the press point makes it flip, and releasing returns it to
 * idle.
 */
using UnityEngine;

public class slideControls : MonoBehaviour {
	bool					fingerLatched					= false;
	float 					tapTimeWindow 					= 0.3f;
	Vector3 				initFingerPosition;
	Vector3 				fingerPosition;
	float 					tapTimer;
	PlayerScript 			control;
	
	// Use this for initialization
	void Start () {
		control = GetComponent<PlayerScript>();
	}
	
	// Update is called once per frame
	void Update () {
	
		// A press starts a hold. The start point is kept for the flip thresholds, and the tap
		// timer restarts at 0.3 seconds.
		if (Input.GetMouseButton(0) && !fingerLatched){
			fingerLatched  = true;
			initFingerPosition = Input.mousePosition;
			fingerPosition = Input.mousePosition;
			print ("finger latched");
			tapTimer = tapTimeWindow;
		}
		
		if (!Input.GetMouseButton(0) && fingerLatched){
			fingerLatched  	= false;
			print ("finger unlatched");
			// A release within 0.3 seconds of the press counts as a tap, and a tap is only logged.
			if(tapTimer >= 0) {
			print ("Tap");
			}
			control.idle();
		}
		
		if (fingerLatched){
		tapTimer -= Time.deltaTime;
			// This also runs on the press frame, because the latch is set just above, so every
			// hold begins with a duck.
			if(initFingerPosition == Input.mousePosition) {
				control.goDuck();
			}
			if (Input.mousePosition.x < fingerPosition.x){
			print ("balance left");
				control.balanceLeft();
			}
		
			
			if (Input.mousePosition.x > fingerPosition.x){
				print ("balance right");
				control.balanceRight();
			}
			if(Input.mousePosition.x - initFingerPosition.x > 20){
				print ("spin Forward");
				control.flipForward();
				
			}
			
			if(Input.mousePosition.x - initFingerPosition.x < -20){
				print ("spin Back");
				control.flipBackward();
				
			}

			fingerPosition = Input.mousePosition;
			
		}
		
	}	
	
}
