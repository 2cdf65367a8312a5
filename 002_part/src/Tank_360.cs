using UnityEngine;

public class Tank_360 : MonoBehaviour
{
	// The side the tank last turned to: 0 left (TriggerLeft360), 1 right (TriggerRight360).
	public int bridgeCount;
}
