/*
 * Plays the crash sound whenever an object named MainBody collides with this one.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Machine Legos/Locomotion/obstacleCrash")]
public class obstacleCrash : MonoBehaviour
{
	public AudioSource crash;
	
	void OnCollisionEnter(Collision col)
	{
	if(col.gameObject.name == "MainBody")
	{
		crash.Play();
	}
	}
}
