/*
 * When "frame" enters while either's local x is above 30, plays Tank360AnimLeft at speed 3 and
 * sets bridgeCount to 1. At exactly 30, neither trigger fires.
 */
using UnityEngine;

public class TriggerRight360 : MonoBehaviour
{
	public GameObject mover;
	public Transform either;
	public Tank_360 bridge;
	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.name == "frame" && this.either.localPosition.x > 30f)
		{
			this.mover.animation["Tank360AnimLeft"].speed = 3f;
			this.mover.animation.Play("Tank360AnimLeft");
			this.bridge.bridgeCount = 1;
		}
	}
}
