using UnityEngine;

[AddComponentMenu("Scripts/Trigger/dollarPickup")]
public class dollarPickup : MonoBehaviour
{
	private levelLoad levelKeeper;
	
	private void Start()
	{
		levelKeeper = GameObject.Find("LevelLoader").GetComponent<levelLoad>();
	}
	
	private void OnTriggerEnter(Collider collision)
	{
		// Child 0 is the dollar itself; hidden once taken, which saveLevel writes as vis, so a
		// dollar counts once.
		if (collision.gameObject.name == "max_Neck" && transform.GetChild(0).gameObject.activeSelf)
		{
			transform.GetChild(0).gameObject.SetActive(false);
			levelKeeper.gotDollar();
		}
	}
}
