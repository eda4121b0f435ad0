/*
 * Runs one gameplay scene. Awake caches scene objects by name, queues the two missiles, spawns the
 * level prefab picked by the saved "Level" preference and turns on one of two targeting systems.
 * Player input then reaches _fireMissile, which launches missiles in list order and steps the
 * missile counter image. The pause, resume, restart, menu and next handlers switch Time.timeScale
 * and listener pause and reload scenes. GameStatusEvaluater settles a round once, and a win raises
 * the "Unlock Levels" preference that the main menu reads.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;

public class Gamemanager : MonoBehaviour 
{

	AudioSource _audio;
	AudioSource _interfaceAudio;
	public AudioClip[] _clips;
	/// <summary>
	/// Counts successful launches and indexes _missileSprites, so it ends at 2 and _missileSprites
	/// needs at least three entries.
	/// </summary>
	int _missileCount = 0;

	

	public enum GameStatus
	{
		Win,
		Lose
	}

	//--Defining reference status--
	
	GameStatus _status;

	//--Game_Matters--

	GameObject _centralCore;
	/// <summary>
	/// Set after the first evaluation so later calls skip the result screens.
	/// </summary>
	bool _gameDecision = false;

	//--GameOver--

	GameObject _gameOverHirerachyReference;
	/// <summary>
	/// True when the saved "Mission Type" is 1.
	/// </summary>
	bool _missionType;

	//--Targeting Reset--

	bool _targetingSet = false;

	//--Targetings--

	GameObject _enemySurvillance;
	GameObject _enemyMultitargeting;

	public GameObject[] _levels;
	GameObject _player;
	public Texture[] _missileSprites;


	UnityEngine.UI.RawImage _missilesImage;

	/// <summary>
	/// Missiles not yet launched, in launch order; the front entry fires next.
	/// </summary>
	List<GameObject> _missiles = new List<GameObject>();


	void Awake()
	{
		_audio = GetComponent<AudioSource>();
		_interfaceAudio = GameObject.Find ("UserInterface and Controls").GetComponent<AudioSource>();
		// Both sources ignore listener pause, so they still play while OnPause has
		// AudioListener.pause set.
		_interfaceAudio.ignoreListenerPause = true;
		_audio.ignoreListenerPause = true;

		//--Loading Common references --

		_centralCore = GameObject.Find ("Dialogs").transform.GetChild (1).gameObject;
		_gameOverHirerachyReference = GameObject.Find ("DestructionsObjects");

		//--Survillance Loading--

		_enemySurvillance = GameObject.Find ("Enemy Survillance");
		_enemyMultitargeting = GameObject.Find ("Enemy Multi-Targeting System");

		//--Player--

		_player = GameObject.FindGameObjectWithTag ("Player");

		//--Missile Objects Loading--

		_missilesImage = GameObject.Find ("Missiles").GetComponent<UnityEngine.UI.RawImage>();

		_loadMissile ();

		InstantiateLevel ();

		//--ToutorialSetting--

		TriggerToutorial();

	} //--End Method--

	/// <summary>
	/// Raised after each successful launch for listeners outside this class.
	/// </summary>
	public delegate void _missileLauch();
	public static event _missileLauch _missile_Lauched;

	/// <summary>
	/// Ads and hiding the player run on every call; only the first call picks a result screen. The
	/// main camera is turned off on the first call and stays off.
	/// </summary>
	public void GameStatusEvaluater(GameStatus _broadCastedStatus)
	{

		AdMediator.showInterstitial ();


		// Runs on every call, before the once-only check.
		_player.SetActive (false);

		if (_gameDecision == false)
		{
			if (_broadCastedStatus == GameStatus.Win)
			{
				GameWinHirerchySetup ();
				AddsHandlerReference.AddsHandler.GameWinShowChartBoost ();
				AddsHandlerReference.AddsHandler.GameWinAddCircle ();
				// The level number is appended with no space, so level 3 logs "Game Win3".
				AddsHandlerReference.AddsHandler.AnalyticsCalls("Game Win" + PlayerPrefs.GetInt ("Level", 1).ToString());
			}
			else
			{
				GameLoseHirerchySetup ();
				AddsHandlerReference.AddsHandler.ShowInterstitial ();
				AddsHandlerReference.AddsHandler.AnalyticsCalls("Game Lose" + PlayerPrefs.GetInt ("Level", 1).ToString());
			}
		}
		_gameDecision = true;
		if (Camera.main != null)
			Camera.main.gameObject.SetActive (false);


	}//--End Method--

	//--Level Control--

	void InstantiateLevel()
	{
		// The level prefab is spawned before the targeting system is turned on.
		SetLevelInstances (); //--Sets Current Level From The Prefabs

		SetTargetingSystem (); //--Sets Targeting System--
	}//--End Method--

	void SetTargetingSystem()
	{
		MissionType(); //--Prefers Mission Type--
		// Reads the value MissionType just wrote: level 1 gives 0 and enables Enemy_Locater, level
		// 2 gives 1 and enables Multitargeting.
		_missionType = (PlayerPrefs.GetInt ("Mission Type", 0)==0)?false:true;
		if (_missionType == true)
		{
			_enemyMultitargeting.GetComponent<Multitargeting>().enabled = true;
		}
		else
		{
			_enemySurvillance.GetComponent<Enemy_Locater>().enabled = true;
			_targetingSet = true;
		}
	}//--End Method--

	void SetLevelInstances()
	{
		// Levels are 1-based in preferences, so level 1 spawns _levels[0].
		Instantiate (_levels [PlayerPrefs.GetInt ("Level", 1) - 1], Vector3.zero, Quaternion.identity);
	}//--End Method--

	//--Control Checking--

	public void _fireMissile()
	{
		// At most two launches per round, and only while a missile is queued.
		if (_missiles.Count != 0 && _missileCount < 2) 
		{
			_missiles [0].GetComponent<GuidedMissileSystem> ().launchMissile ();
			// The missile leaves the queue only once it reports launched; otherwise the same one
			// is tried again on the next call.
			if (_missiles [0].GetComponent<GuidedMissileSystem> ()._getLauchStatus) 
			{
				if(_missiles.Count > 0)
				_missiles.RemoveAt (0);
				// Skipped while no crosshair is subscribed to this static event.
				if (_missile_Lauched != null)
					_missile_Lauched();
				_missileCount++;
				// Shows sprite 1 after the first launch and sprite 2 after the second.
				_missilesImage.texture = _missileSprites[_missileCount];
			}
		}
	}//--End Method--

	void _loadMissile()
	{
		for (int i = 0; i < 2; i++) 
		{
			// Looks up "Missile#1" and "Missile#2"; GameObject.Find yields null when a name is
			// absent.
			_missiles.Add (GameObject.Find ("Missile#" + (i + 1)));
		}
	}
	//--End Method--

	public void reset_PositionAngle(TiltInput _input)
	{
		// Tilt angle in degrees from the accelerometer: upright (y = -1, z = 0) gives 0, flat face
		// up (y = 0, z = -1) gives 90.
		float _angle = Mathf.Abs (Mathf.Atan2 (Input.acceleration.z, -Input.acceleration.y) * Mathf.Rad2Deg);

		_input.centreAngleOffset = _angle;

	}

	//--Game_Play--

	void GameLoseHirerchySetup()
	{
		//--Playing Sound--
		_audio.Play (100);
		// Lose screen: the first child, its first grandchild's first child, and the second child.
		_gameOverHirerachyReference.transform.GetChild (0).gameObject.SetActive (true);
		_gameOverHirerachyReference.transform.GetChild (0).GetChild (0).GetChild (0).gameObject.SetActive (true);
		_gameOverHirerachyReference.transform.GetChild (1).gameObject.SetActive (true);
	}

	void GameWinHirerchySetup()
	{
		//--Playing Sound--
		_audio.Play (100);
		_gameOverHirerachyReference.transform.GetChild (0).gameObject.SetActive (true); 
		// Win screen: the first grandchild's second child, whose own first child shows only when
		// Mission Type is 0.
		_gameOverHirerachyReference.transform.GetChild (0).GetChild(0).GetChild(1).gameObject.SetActive (true);
		_gameOverHirerachyReference.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(0).gameObject.SetActive 
															((PlayerPrefs.GetInt("Mission Type", 0)==0)? true :false);
		UnlockLevel ();
	}
	//--End Method--
	//--Game_Controls--

	public void OnPause(GameObject _pauseDialog)
	{
		AdMediator.showInterstitial ();

		AddsHandlerReference.AddsHandler.GamePauseAddsCircle();
		// Pauses all listener audio except the two sources that ignore it, then freezes scaled
		// time.
		AudioListener.pause = true;
		_audio.Play (100);
		_interfaceAudio.PlayOneShot(_clips[0]);
		Time.timeScale = 0;
		_centralCore.SetActive (true);
		_pauseDialog.SetActive (true);
	}
	

	public void OnResume(GameObject _pauseDialog)
	{
		// Restores the saved sound setting: "Game Sound" 1 unpauses, any other value keeps audio
		// paused.
		AudioListener.pause = (PlayerPrefs.GetInt ("Game Sound", 1) == 1) ? false : true;
		_interfaceAudio.PlayOneShot(_clips[2]);
		_audio.Stop();
		Time.timeScale = 1;
		_centralCore.SetActive (false);
		_pauseDialog.SetActive (false);
	}
	
	public void OnRestart()
	{
		//--disabling timescale--
		Time.timeScale = 1;
		_audio.PlayOneShot(_clips[2]);
		Application.LoadLevel ("Gameplay");
	}

	public void OnMainMenu()
	{
		Time.timeScale = 1;
		_audio.PlayOneShot(_clips[2]);
		Application.LoadLevel ("Main Menu");
	}
	
	public void OnNext()
	{

		Time.timeScale = 1;
		_audio.PlayOneShot(_clips[0]);
		// Advances the level, then MissionType recomputes for it; level 3 becomes 4 with mission
		// type 1.
		PlayerPrefs.SetInt ("Level", PlayerPrefs.GetInt ("Level", 1) + 1);
		MissionType ();
		AddsHandlerReference.AddsHandler.AnalyticsCalls("Level Next Started::" + PlayerPrefs.GetInt ("Level", 1));
		Application.LoadLevel ("Gameplay");
	}

	//--Toutorial--


	void TriggerToutorial()
	{
		// The tutorial animation plays only while the saved flag is 0, and the flag is set
		// straight after.
		if (PlayerPrefs.GetInt ("Toutorial", 0) == 0) 
		{
			GameObject.Find("Trigger Cube").GetComponent<Animation> ().Play ("Toutorial Trigger");
			PlayerPrefs.SetInt ("Toutorial", 1);
		}
	}//--End Method--

	void MissionType()
	{
		// Alternates by level: odd levels give 0 and even levels give 1.
		PlayerPrefs.SetInt ("Mission Type",
		                    (PlayerPrefs.GetInt ("Level", 1) - 1) % 2);
	}

	void UnlockLevel()
	{
		//--Local_Reference--

		int unlockedLevels = PlayerPrefs.GetInt ("Unlock Levels", 1);
		int currentLevel = PlayerPrefs.GetInt ("Level", 1);

		// Raises the unlock count only when the current level has reached it: unlocked 3 at level
		// 3 becomes 4, while unlocked 5 at level 2 stays 5.
		PlayerPrefs.SetInt ("Unlock Levels", 
		                    (unlockedLevels <= currentLevel)? currentLevel + 1 
		                    :                               unlockedLevels  );
		                                                                         
	}

}
