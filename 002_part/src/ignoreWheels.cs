/*
 * Turns off physics collisions between layers 10 and 11 once, at startup.
 */
using UnityEngine;

public class ignoreWheels : MonoBehaviour {


	void Start () {
        Physics.IgnoreLayerCollision(10, 11);
	}
	
	void Update () {
	
	}
}
