/*
 * Plays the bomb clip when an object whose name contains "rag" enters, unless the source is still
 * playing. The static boomPlayed flag is set, then cleared five seconds later.
 */
using System;
using System.Collections;
using UnityEngine;

public class boom : MonoBehaviour
{
	public AudioSource boomsound;
	private static int boomPlayed;
	private void Start()
	{
	}
	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.name.IndexOf("rag") > -1 && !this.boomsound.isPlaying)
		{
			if (boom.boomPlayed == 0)
			{
				boom.boomPlayed = 1;
			}
			AudioClip clip = Resources.Load("FX/bomb", typeof(AudioClip)) as AudioClip;
			this.boomsound.PlayOneShot(clip);
			base.StartCoroutine(this.resetBoomFlag());
		}
	}
	private IEnumerator resetBoomFlag()
	{
		yield return new WaitForSeconds(5f);
		boom.boomPlayed = 0;
		yield break;
	}
}
