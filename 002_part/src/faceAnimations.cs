/*
 * Passes facial expression changes to a blink component and plays short voice and whistle sounds,
 * through private parameterless methods that nothing in this class calls, so they are reached only
 * through Unity's name-based dispatch.
 */
using UnityEngine;

public class faceAnimations : MonoBehaviour {

	public blink faceAnimationsTarget;
	public AudioSource almostFall;
	public AudioSource whistle1;
	public AudioSource whistle2;
	/// <summary>
	/// Remembers which whistle source whistle chose so that stopWhistle stops the same one; before
	/// any whistle it is 0, which means whistle1.
	/// </summary>
	private int whistletype;

	private int getWhistleType(){
		
		// Random.Range with ints excludes the upper bound, so this gives 0 or 1 with even odds.
		int rand = Random.Range(0,2);
		return rand;
	}

	private void winkOpen(){
		faceAnimationsTarget.winkOpen();
	}
	
	private void winkClose(){
		faceAnimationsTarget.winkClose();
	}
	
	private void mouthOOpen(){
		faceAnimationsTarget.mouthOOpen();
	}
	
	private void mouthOClose(){
		faceAnimationsTarget.mouthOClose();
	}
	
	private void mouthWideOpen(){
		faceAnimationsTarget.mouthWideOpen();
	}
	
	private void mouthWideClose(){
		faceAnimationsTarget.mouthWideClose();
	}
	
	private void angryOpen(){
		faceAnimationsTarget.angryOpen();
	}
	
	private void angryClose(){
		faceAnimationsTarget.angryClose();
	}
	
	private void playAlmostFall(){
		almostFall.Play();
	}
	
	private void almostFallStop(){
		almostFall.Stop();
	}
	
	private void whistle(){
		whistletype = getWhistleType();
		if (whistletype==0)
			whistle1.Play ();
		else
			whistle2.Play ();
	}
	
	private void stopWhistle(){
		if (whistletype==0)
			whistle1.Stop ();
		else
			whistle2.Stop ();	
	}

	private void playOooU()
	{
		AudioClip fx = Resources.Load("FX/oooU", typeof(AudioClip)) as AudioClip;
		// The shared source keeps this volume afterwards and PlayOneShot scales by it, so ilkeit
		// sets it back to 1.
		audio.volume = 0.2f;
		audio.PlayOneShot(fx);

	}
	private void ilkeit()
	{
		AudioClip fx = Resources.Load("FX/ilikeit", typeof(AudioClip)) as AudioClip;
		audio.volume = 1;
		audio.PlayOneShot(fx);
		
	}
}
