/*
 * Plays sound effects chosen by FatalitySoundType through static methods that use the instance set
 * in Start. Each inspector entry pairs a type with a clip. PlayFatalitySound fires a one-shot,
 * SetIdleSound loops a clip, and BuildingMode stops the default AudioSource. Before Start runs,
 * these calls only log or return.
 */
using UnityEngine;
using System;

[System.Serializable]
public class FatalitySoundSelector 
{
		public FatalitySoundType type;
		public AudioClip audioClip;
}

public class FatalitySound : MonoBehaviour 
{
		[SerializeField]
		FatalitySoundSelector[] fatalitySoundSelector;	

		AudioSource _defaultAudioSource;

		private static FatalitySound _instance = null;

		// Use this for initialization
		void Start () 
		{
				_instance = this;

				_defaultAudioSource = GetComponent<AudioSource>();
		}
		
		/// <summary>
		/// Scans linearly and returns the first matching clip, or null when the array is unset or
		/// nothing matches; later entries with the same type are never reached.
		/// </summary>
		AudioClip GetAudioClipByEnum(FatalitySoundType type)
		{
				if(fatalitySoundSelector == null)
				{
						Debug.Log("please initialize WeaponSound component!");
						return null;
				}

				int selectorCount = fatalitySoundSelector.Length;
				for (int i = 0; i < selectorCount; i++) 
				{
						if(fatalitySoundSelector[i].type == type)
						{
								return fatalitySoundSelector[i].audioClip;
						}
				}

				return null;//no sound
		}

		public static void PlayFatalitySound(FatalitySoundType soundConst, AudioSource audioSource = null, float volume = 1f, 
		                              bool isRandomPitch = true, float defaultPitch = 1f)
		{
				if (_instance == null) {
						Debug.Log("FatalitySound.PlayFatalitySound ERROR _instance == null");
						return;
				}

				// A null audioSource falls back to the AudioSource on this object, fetched in
				// Start.
				if (audioSource == null) 
				{
						audioSource = _instance._defaultAudioSource;
				}

				if (audioSource == null) {
						Debug.Log("FatalitySound.PlayFatalitySound ERROR audioSource is null");
						return;
				}

				AudioClip audioClip = _instance.GetAudioClipByEnum(soundConst);
				
				if (audioClip == null) {
						Debug.Log("FatalitySound.PlayFatalitySound ERROR audioClip is null");
						return;
				}
				

				// Random pitch is drawn from 0.9 to 1.1, and defaultPitch applies only when
				// isRandomPitch is false; the pitch stays on the source for its later sounds.
				if (isRandomPitch) {
						audioSource.pitch = UnityEngine.Random.Range (0.9f, 1.1f);
				} else {
						audioSource.pitch = defaultPitch;
				}

				audioSource.PlayOneShot(audioClip, volume);
		}

		public static void SetIdleSound(AudioSource audioSource, FatalitySoundType soundConst, float volume = 1f, 
		                                     bool isRandomPitch = true, float defaultPitch = 1f)
		{
				if (_instance == null) {
						return;
				}

				if (audioSource == null) 
				{
						audioSource = _instance._defaultAudioSource;
				}

				if (audioSource == null) {
						Debug.Log("FatalitySound.PlayFatalitySound ERROR audioSource is null");
						return;
				}

				AudioClip audioClip = _instance.GetAudioClipByEnum(soundConst);
				
				if (audioClip == null) {
						Debug.Log("FatalitySound.PlayFatalitySound ERROR audioClip is null");
						return;
				}
				
				
				if (isRandomPitch) {
						audioSource.pitch = UnityEngine.Random.Range (0.9f, 1.1f);
				} else {
						audioSource.pitch = defaultPitch;
				}

				// Unlike the one-shot path, this replaces the source's clip and volume, so the
				// loop runs until that source is stopped.
				audioSource.clip = audioClip;

				audioSource.loop = true;
				audioSource.volume = volume;
				audioSource.Play();
		}

		public static void BuildingMode()
		{
				if (_instance == null) {
						return;
				}

				// Only the default source is stopped; loops on other sources keep playing.
				_instance.StopIdleSound();
		}

		void StopIdleSound()
		{
				if (_defaultAudioSource != null && _defaultAudioSource.isPlaying) 
				{
						_defaultAudioSource.Stop();
				}
		}
}
