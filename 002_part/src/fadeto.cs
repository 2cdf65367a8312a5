using UnityEngine;

public class fadeto : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SpriteRoot s = this.GetComponent<PackedSprite>();
		// Fades this sprite to black over two seconds with no delay, easing in exponentially.
		FadeSprite.Do(s,EZAnimation.ANIM_MODE.To,Color.black, new EZAnimation.Interpolator(EZAnimation.expIn),2.0f,0.0f,null,null);
	}
	
	// Update is called once per frame
	void Update () {
	
	}



}
