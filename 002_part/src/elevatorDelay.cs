using UnityEngine;

public class elevatorDelay : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// Sets the start offset before Play, so the clip begins ten seconds in.
		animation["ElevatorAnim"].time = 10;
		animation.Play();
	}
	

}
