/*
 * Central sound player reached through the static instance set in Awake. Awake adds channelCount
 * AudioSources to the game object. Each one-shot or looping sound takes the first idle channel
 * from FindChannel, or is dropped when every channel is busy. PlaySound, PlaySoundLoop and
 * PlayMusic(AudioClip) return early when the user's settings turn sound or music off. The music
 * and in-game sources are not in the channel pool, so muting and pitch changes skip them.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {

	public AudioSource musicAudioSource;
	public AudioSource ingameAudioSource;
	public int channelCount = 8;
	List<AudioSource> _channels;

	public AudioClip[] clips;
    public static AudioManager instance;

    public const int SLOT_LOTTERY = 0;
    public const int BUTTON_GENERIC = 1;
    public const int CORRECT = 2;
    public const int CUBES = 3;
    public const int ERROR = 4;
    public const int GOLD_CUBE = 5;
    public const int INTRO = 6;
    public const int POP_UPIN = 7;
    public const int SCREEN_FADE = 7;
    public const int SLOT_CAT = 8;
    public const int SLOT_WIN = 9;
    public const int BUTTON1 = 10;
    public const int BUTTON2 = 11;
    public const int BUTTON3 = 12;
    public const int BUTTON4 = 13;
    public const int BUTTON5 = 14;
    public const int BUTTON6 = 15;

    void Awake(){
        // A later AudioManager's Awake replaces this reference, so only the last one to wake is
        // reachable.
        instance = this;
        _channels = new List<AudioSource> ();
        for (int i = 0; i < channelCount; i++) {		
            _channels.Add (gameObject.AddComponent<AudioSource> ());
        }
    }

    public void PlayMusic(){
		
    }

    public void StopMusic(){
	
	}
	
	private void OnFadeOutComplete(){
		musicAudioSource.Stop();		
	}
	
	public void PlayRandom(int min, int max){
		PlaySound(UnityEngine.Random.Range(min, max));
		
	}
	
	public void PlayMusic(AudioClip audioClip){

        if (!GameCenter.i.UserInfo.HasMusic)
        {
            return;
        }

		musicAudioSource.clip = audioClip;
		musicAudioSource.loop = true;
		musicAudioSource.Play ();
	}
	
	public void PlaySound(int audioIndex){

        if (!GameCenter.i.UserInfo.HasSounds)
        {
            return;
        }

        int channel = FindChannel();

        if (channel == -1)
        {
            return;
        }

		_channels[channel].clip = clips[audioIndex];
		_channels[channel].loop = false;
        _channels[channel].volume = 1;
		_channels[channel].Play ();
	}

	public void PlaySoundLoop(int audioIndex){

        if (!GameCenter.i.UserInfo.HasSounds)
        {
            return;
        }

        int channel = FindChannel();
        
        if (channel == -1)
        {
            return;
        }

		_channels[channel].clip = clips[audioIndex];
		_channels[channel].loop = true;
        // A looping channel stays isPlaying, so FindChannel won't hand it out again while it
        // plays. It runs at the reduced volume of 0.3.
        _channels[channel].volume = .3f;
		_channels[channel].Play ();
	}
	
	public void PlaySound(AudioClip audio){

        if (!GameCenter.i.UserInfo.HasSounds)
        {
            return;
        }

        int channel = FindChannel();
        
        if (channel == -1)
        {
            return;
        }

		_channels[channel].clip = audio;
		_channels[channel].loop = false;
        _channels[channel].volume = 1;
		_channels[channel].Play ();
	}

    public void PlayInGameMusic()
    {
        ingameAudioSource.Play();
    }
	
	public int FindChannel(){
		for (int i = 0; i < channelCount; i++) {
			// Comparing with default skips null entries, and the first idle channel wins: index 2
			// when channels 0 and 1 are playing.
			if(	_channels[i] != default(AudioSource) && ! _channels[i].isPlaying ){
				return i;
			}
		}
		// -1 tells callers that every channel is busy, and they drop the sound.
		return  -1;
	}
	
	public void StopSounds(){
		foreach (AudioSource chan in _channels) {
			// Muting leaves clips playing silently, so those channels stay busy for FindChannel.
			chan.mute = true;
		}
	}
	
	/// <summary>
	/// Every channel is unmuted, so sounds played later are heard too.
	/// </summary>
	public void ResumeSound(){
		foreach (AudioSource chan in _channels) {
			chan.mute = false;
		}
	}


    public void ChangePitch()
    {
        foreach (AudioSource chan in _channels)
        {
            // Only channels that are playing now drop to pitch 0.7; idle channels keep their
            // pitch.
            if (chan.isPlaying)
            {
                chan.pitch = .7f;
            }
        }
    }


    public void ResumePitch()
    {

        // With sounds off, this returns before resetting, so a pitch set by ChangePitch stays on
        // the channels.
        if (!GameCenter.i.UserInfo.HasSounds)
        {
            return;
        }

        foreach (AudioSource chan in _channels)
        {

            chan.pitch = 1;
            
        }

    }


}
