/*
 * Freezes any object with a rigidbody that enters this trigger by making it kinematic and putting
 * it to sleep.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Scenery/levelNet")]
public class levelNet : MonoBehaviour
{

	void OnTriggerEnter(Collider collision)
	{
	if(collision.rigidbody)
	{
		collision.rigidbody.isKinematic = true;
		collision.rigidbody.Sleep();
	}
	}

}
