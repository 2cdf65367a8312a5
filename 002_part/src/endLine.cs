/*
 * Celebrates the end of a level when the object named max_Neck enters this trigger: it plays two
 * loaded clips, bursts both emitters and hands its own transform to the level loader found in
 * Start.
 */
using UnityEngine;

public class endLine : MonoBehaviour {

	public AudioSource audiofile;
	public ParticleEmitter end1;
	public ParticleEmitter end2;
	levelLoad levelKeeper;

	// Use this for initialization
	void Start () {
		levelKeeper = GameObject.Find("LevelLoader").GetComponent<levelLoad>();
	}


	void OnTriggerEnter (Collider collision){

		if (collision.gameObject.name == "max_Neck") {
			AudioClip fx = Resources.Load("FX/endFireworks", typeof(AudioClip)) as AudioClip;
			audio.PlayOneShot(fx, 0.5f);
			end1.Emit(100);
			end2.Emit(100);
			fx = Resources.Load("FX/Cheering",typeof(AudioClip)) as AudioClip;
			audio.PlayOneShot(fx,0.3f);
			levelKeeper.LevelFinish(transform);

		}
	}

}
