using UnityEngine;

public class checkpointScript : MonoBehaviour
{
	// Tinted when the checkpoint is taken; levelLoad.replay sets it back to white.
	public GameObject checkpointMaterial;
	private levelLoad levelKeeper;

	void Start()
	{
		levelKeeper = GameObject.Find("LevelLoader").GetComponent<levelLoad>();
	}

	// The rider takes the checkpoint once: its collider stays off until replay turns it back on.
	void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.name == "max_Neck")
		{
			collider.enabled = false;
			levelKeeper.collidersToUndo.Add(collider);
			checkpointMaterial.renderer.material.color = Color.green;
			levelKeeper.hitCheckpoint();
		}
	}
}
