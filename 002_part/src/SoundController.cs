/*
 * Drives an engine sound loop from the PlayerScript on the same object. Each frame it maps the
 * absolute rpm to pitch and volume while grounded, eases both toward 0.3 while airborne, and mutes
 * the source when GameData.soundFXState is not 1.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public AudioSource engineSource;
	private PlayerScript car;
	private PlayerScript drivetrain;
	private float rpm;
	private AudioSource CreateAudioSource(AudioClip clip)
	{
		GameObject gameObject = new GameObject("audio");
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.AddComponent(typeof(AudioSource));
		gameObject.audio.clip = clip;
		gameObject.audio.loop = true;
		gameObject.audio.volume = 0f;
		gameObject.audio.Play();
		return gameObject.audio;
	}
	private void Start()
	{
		this.engineSource.Play();
		// Update reads rpm and airborne through this lookup, so PlayerScript must sit on this same
		// object.
		this.drivetrain = (base.GetComponent(typeof(PlayerScript)) as PlayerScript);
	}
	private void Update()
	{
		if (GameData.soundFXState == 1)
		{
			this.rpm = Mathf.Abs(this.drivetrain.rpm);
			if (!this.drivetrain.airborne)
			{
				// A linear map: for example, rpm 1000 gives pitch 0.4 + 0.3 = 0.7 and volume 0.15
				// + 0.5 = 0.65.
				this.engineSource.pitch = 0.4f + 0.3f * (this.rpm / 1000f);
				this.engineSource.volume = 0.15f + 0.0005f * this.rpm;
			}
			else
			{
				this.engineSource.pitch = Mathf.Lerp(this.engineSource.pitch, 0.3f, Time.deltaTime);
				this.engineSource.volume = Mathf.Lerp(this.engineSource.volume, 0.3f, Time.deltaTime);
			}
		}
		else
		{
			this.engineSource.volume = 0f;
		}
	}
}
