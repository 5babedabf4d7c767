/*
 * Switches between looping game music and menu music on two AudioSources. It picks a random clip
 * from the matching array and fades it in, cross-fading when the other track is audible. The state
 * is static: currentMusicType is the track last started, targetMusicType the track last requested,
 * and _changeMusicNow marks a fade in progress. A request made during a fade only records its
 * target; when the fade ends, checkAfterChange plays that target if it differs from the current
 * track.
 */
using UnityEngine;
using System.Collections;

public class MusicController : MonoBehaviour 
{

	AudioSource _gameAudioSource;
	AudioSource _menuAudioSource;

	[SerializeField]
	AudioClip[] _gameAudioClips;
	[SerializeField]
	AudioClip[] _menuAudioClips;
	
	const float fadeSpeed = 7f;

	static bool _changeMusicNow = false;
	static bool _needCheckAfterChange = false;

	static MusicType currentMusicType = MusicType.NONE;
	static MusicType targetMusicType = MusicType.NONE;

	private static MusicController _instance = null;
	public static MusicController instance	
	{
			get { return _instance; }
	}

	// Use this for initialization
	void Start () 
	{
			_instance = this;

			// Needs at least two AudioSource components in this order: the first carries game
			// music and the second menu music.
			AudioSource[] aSource = GetComponents<AudioSource>();
			_gameAudioSource = aSource[0];
			_menuAudioSource = aSource[1];
	}
	
	public static void PlayMenuMusic()
	{
			if(_instance == null || _instance._menuAudioSource == null || _instance._menuAudioClips == null)
				{	
						Debug.Log("MusicController.PlayMenuMusic ERROR");
						return;
				}

			targetMusicType = MusicType.MENU;

			// A repeat request for the track already started is ignored, so its clip is not chosen
			// again.
			if (currentMusicType == targetMusicType) {
					return;
			}

			if (_changeMusicNow == true) {
					_needCheckAfterChange = true;
					return;
			}

			int len = _instance._menuAudioClips.Length;
			// With int arguments Random.Range excludes the maximum, so num is always a valid
			// index; an empty array throws here.
			int num = UnityEngine.Random.Range(0, len);
			_instance._menuAudioSource.clip = _instance._menuAudioClips[num];
			_instance._menuAudioSource.loop = true;
			_instance._menuAudioSource.volume = 0;
			_instance._menuAudioSource.Play();
			currentMusicType = MusicType.MENU;
			
			_changeMusicNow = true;

			if(isPlayingGameMusicNow() == true)
			{
				_instance.StartCoroutine(_instance.CrossFadeFromGameToMenu());
				return;
			}
			else
			{
				_instance.StartCoroutine(_instance.FadeStartMenuMusic());				
				return;
			}
	}

	IEnumerator CrossFadeFromGameToMenu()
	{
			while (_gameAudioSource.volume > 0.05f) 
			{	
					// Lerp with t = fadeSpeed * deltaTime moves the volume a fixed fraction toward
					// 0 each frame. At 60 fps t is about 0.117, so 1.0 becomes about 0.88, then
					// 0.78, and the loop ends once the volume reaches 0.05 or lower.
					_gameAudioSource.volume = Mathf.Lerp(_gameAudioSource.volume, 0, fadeSpeed * Time.deltaTime);
					yield return null;
			}
			
			_gameAudioSource.volume = 0;
			
			// The menu fade-in starts before the game source stops, and _changeMusicNow stays true
			// until that fade-in calls checkAfterChange.
			StartCoroutine(FadeStartMenuMusic());
			
			_gameAudioSource.Stop();
	}
	
	IEnumerator FadeStartMenuMusic()
	{
			while (_menuAudioSource.volume < 0.95f) 
			{	
					_menuAudioSource.volume = Mathf.Lerp(_menuAudioSource.volume, 1, fadeSpeed * Time.deltaTime);
					yield return null;
			}
			
			_menuAudioSource.volume = 1;

			if (_gameAudioSource.isPlaying) {
					_gameAudioSource.Stop ();
			}

			checkAfterChange();
	}

	static void checkAfterChange()
	{
		// The busy flag is cleared first so the replayed PlayMenuMusic or PlayGameMusic call is
		// not deferred again.
		_changeMusicNow = false;

		if (_needCheckAfterChange == true) {
						_needCheckAfterChange = false;

						if (currentMusicType != targetMusicType) {
								if (targetMusicType == MusicType.MENU) {
										PlayMenuMusic ();
								}

								if (targetMusicType == MusicType.GAME) {
										PlayGameMusic ();						
								}
						}
				}
	}

	public static bool isPlayingGameMusicNow()
	{
			return _instance != null && _instance._gameAudioSource != null && _instance._gameAudioSource.isPlaying == true;
	}

	public static bool isPlayingMenuMusicNow()
	{
			return _instance != null && _instance._menuAudioSource != null && _instance._menuAudioSource.isPlaying == true;
	}

	public static void PlayGameMusic()
	{
			if(_instance == null || _instance._gameAudioSource == null || _instance._gameAudioClips == null)
			{	
					Debug.Log("MusicController.PlayMusic ERROR");
					return;
			}
			
			targetMusicType = MusicType.GAME;
			
			if (currentMusicType == targetMusicType) {
				return; // no need to play one time again
		}
				
			if (_changeMusicNow == true) {
					_needCheckAfterChange = true;
					return;
			}
			
			int len = _instance._gameAudioClips.Length;
			int num = UnityEngine.Random.Range(0, len);
			_instance._gameAudioSource.clip = _instance._gameAudioClips[num];
			_instance._gameAudioSource.loop = true;
			_instance._gameAudioSource.volume = 0;
			_instance._gameAudioSource.Play();
			currentMusicType = MusicType.GAME;
			
			_changeMusicNow = true;

			if(isPlayingMenuMusicNow())
			{
					_instance.StartCoroutine(_instance.CrossFadeFromMenuToGame());
					return;
			}
			else
			{
					_instance.StartCoroutine(_instance.FadeStartGameMusic());
					return;
			}
	}
	
	IEnumerator CrossFadeFromMenuToGame()
	{
			while (_menuAudioSource.volume > 0.05f) 
			{	
					_menuAudioSource.volume = Mathf.Lerp(_menuAudioSource.volume, 0, fadeSpeed * Time.deltaTime);
					yield return null;
			}
			
			_menuAudioSource.volume = 0;
			
			StartCoroutine(FadeStartGameMusic());
			
			_menuAudioSource.Stop();
	}
	
	IEnumerator FadeStartGameMusic()
	{
			while (_gameAudioSource.volume < 0.95f) 
			{	
					_gameAudioSource.volume = Mathf.Lerp(_gameAudioSource.volume, 1, fadeSpeed * Time.deltaTime);
					yield return null;
			}
			
			_gameAudioSource.volume = 1;

			if (_menuAudioSource.isPlaying) {
					_menuAudioSource.Stop ();
			}

			checkAfterChange();
	}


	public static void PauseCurrentMusic(bool isPause)
	{
			if (_instance == null) {
					Debug.Log("MusicController.PauseCurrentMusic ERROR");
					return;
			}

			if (_instance._gameAudioSource != null) {

					if (isPause) {
						_instance._gameAudioSource.Pause();
					}
					else
					{
						_instance._gameAudioSource.UnPause();
					}
			}						
			
			if (_instance._menuAudioSource != null) {
						
					if (isPause) {
						_instance._menuAudioSource.Pause();
					}
					else
					{
						_instance._menuAudioSource.UnPause();
					}
			}
	}

	public static bool IsGameMusic()
	{
			// NONE counts as game music, so this reports true before any music has been requested.
			return targetMusicType == MusicType.GAME || targetMusicType == MusicType.NONE;
	}

}
