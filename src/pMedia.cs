/*
 * Plays one looping music track and short sound effects loaded from Resources under "Audio/". It
 * respects music and sound mute flags saved through pSaver. The first instance to wake becomes the
 * static instance returned by media(). Each track or sound is an AudioSource added to this object:
 * music is replaced when the name changes, and sounds are removed once their clip ends. The mute
 * toggles flip a flag, tint the given button and save the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class de medios. Agregar al gameobject principal.
/// 
/// SAMPLE
/// 
/// public void bStart()
/// {
///  	pMedia.media().playSound(gameObject, "mClick01");
/// }
/// </summary>
public class pMedia : pObj
{
	// **** REMEMBER VARS AT LOAD

	// Private static player
	private static pMedia MEDIA = null;

	// Source
	private AudioSource lastMusicSource;

	// Flags
	public bool isMuteMusic = false;
	public bool isMuteSound = false;

	// Current music name
	private string musicName = string.Empty;

	// **** UNITY FUNCTIONS

	// Awake
	private void Awake()
	{
		// Create instance
		if (MEDIA)
		{
			return;
		}
		MEDIA = this;
	}

	// **** GET

	// Start
	private void Start()
	{
		load();
	}

	// Get
	public static pMedia media()
	{
		return MEDIA;
	}

	// **** PUBLIC

	// Private load
	private void load()
	{
		// A saved 0 means unmuted and any other value means muted. load runs in Start, playMusic
		// and initMutes, so the flags track the saved values.
		isMuteMusic = !(pSaver.saver().loadInt("isMuteMusic") == 0);
		isMuteSound = !(pSaver.saver().loadInt("isMuteSound") == 0);
	}

	// Play music
	public void playMusic(string musicName_, float vol = 1)
	{
		load();

		// Continue this song
		if (musicName == musicName_)
		{
			return;
		}
		musicName = musicName_;

		// The previous source is destroyed before a new one is added, so lastMusicSource refers to
		// the single current track.
		if (lastMusicSource)
		{
			Destroy(lastMusicSource);
		}
		
		lastMusicSource = gameObject.AddComponent<AudioSource>();
		lastMusicSource.clip = Resources.Load<AudioClip>("Audio/" + musicName);
		lastMusicSource.loop = true;
		lastMusicSource.Play();
		
		// Mute?
		if (isMuteMusic == true)
		{
			lastMusicSource.volume = 0;
		}
		else
		{
			lastMusicSource.volume = vol;
		}
	}

	// Play sound
	public void playSound(GameObject obj, string soundName, float vol = 1)
	{
		// Mute?
		if (isMuteSound == true)
		{
			return;
		}

		// Every call adds a fresh AudioSource to the manager's own GameObject.
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>("Audio/" + soundName);
		// Resources.Load yields null for a missing clip, and the empty source is then destroyed at
		// once.
		if (source.clip)
		{
			source.Play();
			source.volume = vol;
			// The coroutine removes the source after the clip's length in seconds.
			StartCoroutine(soundEnded(source, source.clip.length));
		}
		else
		{
			Destroy(source);
		}
	}

	// Play awesome
	public void playClick(GameObject obj)
	{
		playSound(obj, "mClick01");
	}

	// Play awesome 2
	public void playClick2(GameObject obj)
	{
		playSound(obj, "mClick03", 0.75f);
	}

	// Sound ended
	private IEnumerator soundEnded(AudioSource audioSource, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		Destroy(audioSource);
	}

	// Mute music
	public void muteMusic(Button bMusic)
	{
		isMuteMusic = !isMuteMusic;

		if (isMuteMusic == true)
		{
			// Unity Color takes components from 0 to 1, so the 0–255 values are divided by 255.
			bMusic.GetComponent<Image>().color = new Color(164, 82, 82, 255) / 255;
			if (lastMusicSource)
			{
				lastMusicSource.volume = 0;
			}
		}
		else
		{
			bMusic.GetComponent<Image>().color = Color.white;
			if (lastMusicSource)
			{
				lastMusicSource.volume = 1;
			}
		}

		pSaver.saver().saveInt("isMuteMusic", (isMuteMusic == true ? 1 : 0));
	}
	
	// Pause
	public void pauseMusic()
	{
		lastMusicSource.volume = 0;
	}
	
	// Continue
	public void continueMusic()
	{
		// This undoes pauseMusic's zero volume only while music is unmuted.
		if (isMuteMusic == false)
		{
			lastMusicSource.volume = 1;
		}
	}
	
	// Mute sound
	public void muteSound(Button bSound)
	{
		isMuteSound = !isMuteSound;
		if (isMuteSound == true)
		{
			bSound.GetComponent<Image>().color = new Color(164, 82, 82, 255) / 255;
		}
		else
		{
			bSound.GetComponent<Image>().color = Color.white;
		}
		
		pSaver.saver().saveInt("isMuteSound", (isMuteSound == true ? 1 : 0));
	}

	// Init mutes
	public void initMutes(Button bMusic, Button bSound)
	{
		// Re-reads the saved flags so both buttons are tinted to match them when the menu starts.
		load();

		if (isMuteMusic == true)
		{
			bMusic.GetComponent<Image>().color = new Color(164, 82, 82, 255) / 255;
		}
		else
		{
			bMusic.GetComponent<Image>().color = Color.white;
		}
		
		if (isMuteSound == true)
		{
			bSound.GetComponent<Image>().color = new Color(164, 82, 82, 255) / 255;
		}
		else
		{
			bSound.GetComponent<Image>().color = Color.white;
		}
	}
}
