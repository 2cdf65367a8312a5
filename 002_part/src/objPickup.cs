/*
 * Collects a coin when the object named max_Neck enters: it shrinks the coin child to zero,
 * disables the trigger so it fires once, and reports it to levelLoad. It then emits 50 stars and
 * plays the sound if sound effects are on.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Trigger/objPickup")]
public class objPickup : MonoBehaviour
{
	private levelLoad levelKeeper;
	private AudioSource audiofile;
	private ParticleEmitter stars;
	private Transform coin;
	
	private void Start()
	{
		stars = transform.parent.FindChild("stars").GetComponent<ParticleEmitter>();
		levelKeeper = GameObject.Find("LevelLoader").GetComponent<levelLoad>();
		coin = transform.GetChild(0);
		audiofile = GetComponent<AudioSource>();
	}
	
	private void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.name == "max_Neck")
		{
			
			coin.localScale = new Vector3 (0, 0, 0);
			collider.enabled = false;
			levelKeeper.gotCoin(collider);
			
			levelKeeper.coinsToOpen.Add(collider);
			stars.Emit(50);
	
			if(GameData.soundFXState == 1)
			{
			audiofile.Play();
			}
			
		}
	}
}
