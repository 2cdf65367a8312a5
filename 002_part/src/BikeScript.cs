using UnityEngine;

public class BikeScript : MonoBehaviour {
	public Vector3 cmass;
	public Transform BackWheel;
	

	// Use this for initialization
	void Start () {
		// Saves the starting center of mass.
		cmass = rigidbody.centerOfMass;
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame. Because cmass is public, editing it in the inspector moves the
		// center of mass at runtime.
		rigidbody.centerOfMass = cmass;
		
		// GetKeyDown fires once per press, so each "w" press gives one upward velocity change of
		// 10. The held keys below act every frame, scaled by the frame's time.
		if( Input.GetKeyDown("w") ) { 	
			rigidbody.AddForce(Vector3.up*10,ForceMode.VelocityChange);
			print("jump");
		}
		if (Input.GetKey(KeyCode.RightArrow)) {
			BackWheel.rigidbody.AddTorque(-Vector3.forward*100*Time.deltaTime,ForceMode.VelocityChange);
		}
		if (Input.GetKey(KeyCode.LeftArrow)) {
			BackWheel.rigidbody.AddTorque(Vector3.forward*100*Time.deltaTime,ForceMode.VelocityChange);
		}
		if( Input.GetKey("d") ) { 		
			rigidbody.AddTorque(-Vector3.forward*50*Time.deltaTime,ForceMode.VelocityChange);
			print("flip");
		}
		if( Input.GetKey("a") ) { 		
			rigidbody.AddTorque(Vector3.forward*50*Time.deltaTime,ForceMode.VelocityChange);
			print("flip");
		}
		
	}
}
