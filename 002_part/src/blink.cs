/*
 * Sets the renderer's main texture to show a face. Index 0 is the resting face and 1 a short
 * blink, while 2 to 5 show while exactly one of the wink, O-mouth, wide-mouth or angry flags is
 * set by the public open and close methods.
 */
using System;
using UnityEngine;

public class blink : MonoBehaviour
{
	public Texture2D[] materials;
	private float blinkTimer;
	public bool winkOn;
	public bool mouthO;
	public bool wideM;
	public bool angry;
	public AudioSource whistle;
	public AudioSource whistle2;
	private void Update()
	{
		if (this.materials.Length == 0)
		{
			return;
		}
		// The blink texture shows for 0.1 seconds after blinkTimer, and only while no flag is set.
		if (this.blinkTimer + 0.1 > (double)Time.time && !this.winkOn && !this.mouthO && !this.wideM && !this.angry)
		{
			base.renderer.material.mainTexture = this.materials[1];
		}
		else if (!this.winkOn && !this.mouthO && !this.wideM && !this.angry)
		{
			base.renderer.material.mainTexture = this.materials[0];
		}
		// Range(6, 16) on ints gives 6 to 15, and it is redrawn every frame, so a new blink starts
		// on the first frame whose elapsed time beats that frame's draw.
		if ((double)this.blinkTimer + (double)UnityEngine.Random.Range(6, 16) < (double)Time.time && !this.winkOn && !this.mouthO && !this.wideM && !this.angry)
		{
			this.blinkTimer = Time.time;
		}
		// With two or more flags set, none of these branches match, and the texture stays as it
		// was.
		if (this.winkOn && !this.mouthO && !this.wideM && !this.angry)
		{
			base.renderer.material.mainTexture = this.materials[2];
		}
		if (!this.winkOn && this.mouthO && !this.wideM && !this.angry)
		{
			base.renderer.material.mainTexture = this.materials[3];
		}
		if (!this.winkOn && !this.mouthO && this.wideM && !this.angry)
		{
			base.renderer.material.mainTexture = this.materials[4];
		}
		if (!this.winkOn && !this.mouthO && !this.wideM && this.angry)
		{
			base.renderer.material.mainTexture = this.materials[5];
		}
	}
	public void winkOpen()
	{
		this.winkOn = true;
	}
	public void winkClose()
	{
		this.winkOn = false;
	}
	private int getWhistleType()
	{
		int result = UnityEngine.Random.Range(0, 2);
		return result;
	}
	public void mouthOOpen()
	{
		this.mouthO = true;
	}
	public void mouthOClose()
	{
		this.mouthO = false;
	}
	public void mouthWideOpen()
	{
		this.wideM = true;
	}
	public void mouthWideClose()
	{
		this.wideM = false;
	}
	public void angryOpen()
	{
		this.angry = true;
	}
	public void angryClose()
	{
		this.angry = false;
	}
}
