using UnityEngine;

public class checkpointScript : MonoBehaviour
{
	// Tinted when the checkpoint is taken; levelLoad.replay sets it back to white.
	public GameObject checkpointMaterial;
}
