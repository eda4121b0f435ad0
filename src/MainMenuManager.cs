/*
 * Runs the main menu from saved preferences. Awake applies the stored quality level, caches
 * settings widgets by child index under "Canvas-Dependent-Interface", enables level buttons up to
 * the "Unlock Levels" count, and syncs the sound icons and quality toggles. Each public handler
 * writes a preference and then reapplies it. A quality change reloads "Main Menu", so Awake runs
 * again with the new setting.
 */
using UnityEngine;


public class MainMenuManager : MonoBehaviour 
{
	//--Reference--

	AudioSource _audio;
	AudioSource _interfaceAudio;

	AudioSource _backgroundMusic;
	public AudioClip[] _clips;
	
	GameObject _levelSelection;

	public Sprite[] _sounds;

	UnityEngine.UI.Image _gameSound;
	UnityEngine.UI.Image _gameplaySound;

	GameObject _toggleGroup;
	int _localCount = 0;

	GameObject _gameLoading;

	void Awake()
	{
		ApplyQualitySettings ();
		_audio = GetComponent<AudioSource>();
		_interfaceAudio = GameObject.Find ("User Interface").GetComponent<AudioSource>();
		_backgroundMusic = GameObject.Find ("Garrage").GetComponent<AudioSource> ();
		// Ignores listener volume, so turning "Gameplay Sound" off does not silence it.
		_backgroundMusic.ignoreListenerVolume =  true;
		_audio.ignoreListenerPause = true;
		_interfaceAudio.ignoreListenerPause = true;

		_levelSelection = GameObject.Find ("Canvas-Dependent-Interface").transform.GetChild (1).GetChild(1).GetChild(0).GetChild(0).gameObject;

		_gameplaySound = GameObject.Find ("Canvas-Dependent-Interface").transform.GetChild (3).GetChild (1).GetChild (2).GetComponent<UnityEngine.UI.Image> ();

		_toggleGroup = GameObject.Find ("Canvas-Dependent-Interface").transform.GetChild(3).GetChild(1).GetChild(0).gameObject;

		_gameSound = GameObject.Find ("Canvas-Dependent-Interface").transform.GetChild (3).GetChild (1).GetChild (1).GetComponent<UnityEngine.UI.Image> ();
		_gameLoading = GameObject.Find ("Canvas-Dependent-Interface").transform.GetChild (5).gameObject;
		UnlockLevels ();
		Settings ();
		QualityDefaults ();

		AddsHandlerReference.AddsHandler.AnalyticsCalls ("Main Menu");
	} //--End Method--



	public void OnLevelSelection(int _level)
	{
		_audio.PlayOneShot(_clips[0]);
		PlayerPrefs.SetInt ("Level", _level);
		// Shows the loading panel; this method does not load the level scene.
		_gameLoading.SetActive (true);
		AddsHandlerReference.AddsHandler.AnalyticsCalls ("Level Loaded " + _level);

	}
	

	public void OnGameSound()
	{
		
		// Flips between 1 and 0; a missing key counts as 1, so the first press stores 0.
		PlayerPrefs.SetInt ("Game Sound", 
		                    (PlayerPrefs.GetInt ("Game Sound", 1)== 1)?0:1
		                    );
		Settings ();
	}
	
	public void OnGamePlaySound()
	{

		PlayerPrefs.SetInt ("Gameplay Sound", 
		                    (PlayerPrefs.GetInt ("Gameplay Sound", 1)== 1)?0:1
		                    );
		Settings ();
	}

	public void QualitySetup(int _localQuality)
	{
		PlayerPrefs.SetInt ("Quality Level", _localQuality);
		ApplyQualitySettings ();
	}

	//--Settings--

	void ApplyQualitySettings()
	{
		// Preference values 1, 2 and 3 map to quality indices 0, 2 and 5, and other values change
		// nothing. The scene reloads only when the index differs, so the reloaded Awake finds a
		// match and stops.
		int _localQuality = PlayerPrefs.GetInt ("Quality Level", 1);
		if (_localQuality == 1) 
		{
			if(QualitySettings.GetQualityLevel() != 0)
			{
				QualitySettings.SetQualityLevel (0, true);
				Application.LoadLevel("Main Menu");
			}
		}
		if (_localQuality == 2)
		{
			if(QualitySettings.GetQualityLevel() != 2)
			{
				QualitySettings.SetQualityLevel(2,true);
				Application.LoadLevel("Main Menu");
			}
		}

		if (_localQuality == 3) 
		{
			if(QualitySettings.GetQualityLevel() != 5)
			{
				QualitySettings.SetQualityLevel(5,true);
				Application.LoadLevel("Main Menu");
			}
		}
	}

	void QualityDefaults()
	{
		int _localQuality = PlayerPrefs.GetInt ("Quality Level", 1);

		for (int i = 1; i <= _toggleGroup.transform.childCount; i++) 
		{
			// Toggle i-1 turns on when the preference equals i; quality 2 turns on the second
			// toggle.
			_toggleGroup.transform.GetChild(i-1).GetComponent<UnityEngine.UI.Toggle>().isOn = (_localQuality ==i)?true:false;
		}
		_localCount++;
	}

	void Settings()
	{
		// Sprite 1 shows a setting that is on, sprite 0 one that is off.
		_gameSound.sprite = _sounds [PlayerPrefs.GetInt ("Game Sound", 1) == 1 ? 1 : 0];
		_gameplaySound.sprite = _sounds [PlayerPrefs.GetInt ("Gameplay Sound", 1) == 1 ? 1 : 0];

		// "Game Sound" drives listener pause, and "Gameplay Sound" drives listener volume.
		AudioListener.pause = (PlayerPrefs.GetInt ("Game Sound", 1) == 1)?false:true;
		AudioListener.volume =(PlayerPrefs.GetInt ("Gameplay Sound", 1) == 1)?1:0;


	}

	//--ChecksLevels--

	void UnlockLevels()
	{
		//--Local_Reference--

		int unlockedLevels = PlayerPrefs.GetInt ("Unlock Levels", 1);
		print (unlockedLevels + "UnLocked Levels");

		//--Unlocking--

		for (int i = 0; i < unlockedLevels && i < _levelSelection.transform.childCount; i++) 
		{
			_levelSelection.transform.GetChild(i).GetComponent<UnityEngine.UI.Button>().interactable = true;
		}

	}

}
