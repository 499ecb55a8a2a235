/*
 * While playing, emits one particle and plays the clip each time more than fireRate seconds pass.
 */
using UnityEngine;

public class WeaponSound : MonoBehaviour
{
	public float fireRate = 0.25f;
	public bool isPlaying = false;

	AudioSource audioSource;
	ParticleSystem particleEmitter;
	float time = 0;

	public void Play()
	{
		// Starting at fireRate makes the first shot fire on the next frame instead of after a full
		// interval.
		time = fireRate;
		isPlaying = true;
	}

	public void Stop()
	{
		time = 0;
		audioSource.Stop();
		isPlaying = false;
	}

	void Start()
	{
		audioSource = GetComponent<AudioSource>();
		particleEmitter = GetComponent<ParticleSystem>();
	}

	void Update()
	{
		if (isPlaying)
		{
			time += Time.deltaTime;
			if (time > fireRate)
			{
				time = 0;
				particleEmitter.Emit(1);
				audioSource.PlayOneShot(audioSource.clip);
			}
		}
	}
}
