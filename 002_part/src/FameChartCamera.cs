using UnityEngine;

public class FameChartCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Scrolls right 0.2 units per second whatever the frame rate, and never stops.
		float move =Time.deltaTime * 0.2f;
		transform.Translate(move,0,0);
	}
}
