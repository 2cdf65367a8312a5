/*
 * When an object named "frame" enters, every cap gets a random velocity change and spin, then this
 * object rises 2 units and turns kinematic.
 */
using System;
using UnityEngine;

public class capsOff : MonoBehaviour
{
	public Rigidbody[] caps;
	private void Start()
	{
	}
	private void Update()
	{
	}
	private void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.name == "frame")
		{
			Rigidbody[] array = this.caps;
			for (int i = 0; i < array.Length; i++)
			{
				Rigidbody rigidbody = array[i];
				// Integer ranges exclude the top: x is -15 to 14, y is 9 to 14, and z is -25 to
				// -11, added straight to velocity.
				rigidbody.AddForce(new Vector3((float)UnityEngine.Random.Range(-15, 15), (float)UnityEngine.Random.Range(9, 15), (float)UnityEngine.Random.Range(-25, -10)), ForceMode.VelocityChange);
				rigidbody.AddTorque(Vector3.forward * (float)UnityEngine.Random.Range(0, 7));
			}
			base.transform.position += new Vector3(0f, 2f, 0f);
			base.rigidbody.isKinematic = true;
		}
	}
}
