/*
 * Scores a target once, when an object named frame or max_Neck enters its trigger. It reports the
 * hit to the level loader, emits stars, shrinks to zero scale and plays its sound if effects are
 * on.
 */
using UnityEngine;

public class targetHit : MonoBehaviour {
	levelLoad levelKeeper;
	AudioSource audiofile;
	ParticleEmitter stars;
	int hitTimerOn = 0;
	float hitTimer = 1;
	
	void Update () {
		
		// The one-second timer only clears the flag. The collider stays disabled, so the target
		// cannot trigger again.
		if(hitTimerOn == 1) {
			hitTimer -= Time.deltaTime;
			if(hitTimer < 0) {
				hitTimerOn = 0;
				
			}
		}
	}
	
	
	
	void Start () {
		stars = transform.FindChild("stars").GetComponent<ParticleEmitter>();
		levelKeeper = GameObject.Find("LevelLoader").GetComponent<levelLoad>();
		audiofile = GetComponent<AudioSource>();
		
	}
	
	void OnTriggerEnter(Collider collision) {
		if(collision.gameObject.name == "frame" || collision.gameObject.name == "max_Neck"){
			if(hitTimerOn == 0) {
			hitTimerOn = 1;
			collider.enabled = false;
			levelKeeper.hitTarget(gameObject);
			stars.Emit(500);
			transform.localScale = new Vector3(0,0,0);
				if(GameData.soundFXState == 1) {
					audiofile.Play();
				}
			}
		}
	}
 	
			
	

}
