/*
 * When an object named "frame" enters while either's local x is below 30, plays tank360AnimRight
 * at speed 3 and sets bridgeCount to 0.
 */
using UnityEngine;

public class TriggerLeft360 : MonoBehaviour
{
	public GameObject mover;
	public Transform either;
	public Tank_360 bridge;
	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.name == "frame" && this.either.localPosition.x < 30f)
		{
			this.mover.animation["tank360AnimRight"].speed = 3f;
			this.mover.animation.Play("tank360AnimRight");
			this.bridge.bridgeCount = 0;
		}
	}
}
