/*
 * Plays the FX/motoRoar clip once through the attached audio at volume 0.2.
 */
using UnityEngine;

public class playRoar : MonoBehaviour {


	void playRoarSound() {
		AudioClip musicfile =  Resources.Load("FX/motoRoar",typeof(AudioClip))as AudioClip;
		audio.volume=0.2f;
		audio.PlayOneShot(musicfile);
	}
}
