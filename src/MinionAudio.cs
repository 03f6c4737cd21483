/*
 * Plays a random bleat from sheepClips at random intervals while its parent minion is alive and
 * awake, and swaps in a non-positional death sound when the minion dies.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinionAudio : MonoBehaviour 
{
	public List<AudioClip> sheepClips = new List<AudioClip>();

	AudioSource aSource;
	public Vector2 delayRandomRange;
	public float waitAfterAudio;
	public Vector2 volumeRandomRange;
	public Vector2 pitchRandomRange;
	public AudioClip fallDeath;
	public AudioClip squishDeath;
	public AudioClip standartDeath;


	float timer = 0;
	float volume = 0;
	float pitch = 0;


	// Use this for initialization
	void Start () 
	{
		aSource = GetComponent<AudioSource>();

		aSource.playOnAwake = false;
		aSource.loop = false;

		// Volume and pitch are rolled ahead of time and applied when the timer fires; SetTimer
		// rolls the next set.
		timer = Time.time + Random.Range(delayRandomRange.x, delayRandomRange.y);
		volume = Random.Range(volumeRandomRange.x, volumeRandomRange.y);
		pitch = Random.Range(pitchRandomRange.x, pitchRandomRange.y);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Time.time > timer && !GetComponentInParent<MinionBehaviour>().hasDied && !GetComponentInParent<MinionBehaviour>().isSleeping)
		{
			SetTimer();
			aSource.volume = volume;
			aSource.pitch = pitch;
			// Random.Range with ints excludes the upper bound, so any index from 0 to Count - 1
			// can be chosen.
			aSource.clip = sheepClips[Random.Range(0, sheepClips.Count)];
			aSource.Play();
		}
	}

	void SetTimer()
	{
		// The next bleat waits waitAfterAudio plus a random delay from delayRandomRange.
		timer = Time.time + waitAfterAudio + Random.Range(delayRandomRange.x, delayRandomRange.y);
		volume = Random.Range(volumeRandomRange.x, volumeRandomRange.y);
		pitch = Random.Range(pitchRandomRange.x, pitchRandomRange.y);
	}


	public void PlayDeathAudio(MinionDeath.MinionMortalities deathStyle)
	{
		aSource.Stop();
		// A spatialBlend of 0 plays the death sound fully 2D, unaffected by distance from the
		// listener.
		aSource.spatialBlend = 0;
		aSource.volume = 1;
		switch (deathStyle) 
		{
		case MinionDeath.MinionMortalities.Fall:
			aSource.clip = fallDeath;
			break;
		case MinionDeath.MinionMortalities.Squish:
			aSource.clip = squishDeath;
			break;
		case MinionDeath.MinionMortalities.Standart:
			aSource.clip = standartDeath;
			break;
		}
		aSource.Play();
	}
}
