/*
 * Each Play method plays its clip once through PlayOneShot on this object's AudioSource, so sounds
 * can overlap. The clips are public fields set from outside, and MyQuestionManager reaches this
 * component through the SoundManager object.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds through the SoundManager object's AudioSource.
/// </summary>
public class MySoundManager : MonoBehaviour
{
	/// <summary>
	/// HostScene.Wire gives each empty clip field a new clip named after the field.
	/// </summary>
	public AudioClip SoundClick;
	public AudioClip SoundDailyFreeCoin;
	public AudioClip SoundEndLevel;
	public AudioClip SoundEndStage;
	public AudioClip SoundEndCategory;
	public AudioClip SoundEndGame;
	public AudioClip SoundCoinDrop;

	public void PlaySoundClick()
	{
		// GetComponent runs on every call, so the AudioSource must sit on this same object.
		GetComponent<AudioSource>().PlayOneShot(SoundClick);
	}

	public void PlaySoundDailyFreeCoin()
	{
		GetComponent<AudioSource>().PlayOneShot(SoundDailyFreeCoin);
	}

	public void PlaySoundEndLevel()
	{
		GetComponent<AudioSource>().PlayOneShot(SoundEndLevel);
	}

	public void PlaySoundEndStage()
	{
		GetComponent<AudioSource>().PlayOneShot(SoundEndStage);
	}

	public void PlaySoundEndCategory()
	{
		GetComponent<AudioSource>().PlayOneShot(SoundEndCategory);
	}

	public void PlaySoundEndGame()
	{
		GetComponent<AudioSource>().PlayOneShot(SoundEndGame);
	}

	public void PlaySoundCoinDrop()
	{
		GetComponent<AudioSource>().PlayOneShot(SoundCoinDrop);
	}
}
