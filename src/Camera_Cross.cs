/*
 * Turns a crosshair click into a single photo of the target. The first click while unlocked does
 * four things: it tells the surveillance object to delay this crosshair's destruction, plays the
 * locked animation, blanks the shot and map cameras, and captures a screenshot with grayscale and
 * grain on. OldCulling undoes this 0.2 s later and queues a win report a second after that.
 */
using UnityEngine;

public class Camera_Cross : MonoBehaviour {

	AudioSource _audio;
	public  AudioClip[] _clips;

	Camera _cam;
	Camera _mapCam;
	int _oldCulling;
	int _mapoldCulling;
	UnityStandardAssets.ImageEffects.Grayscale _grayScale;
	UnityStandardAssets.ImageEffects.NoiseAndGrain _noiseAndGrain;
	public enum Target_Stats{
		Un_Locked,
		Locked
	}
	Target_Stats _crossStatus;
	string[] _animationNames = {"Crosshair(Idle)", "Crosshair(Locked)"};
	Animation _animationComponent;
	GameObject _gameManager;
	bool _capture;
	GameObject _enemySurvillance;
	string _fileSaveDestination;
	
	void Awake(){
		// The file is named after the saved "Level" value, so level 3 writes "3.png". With no
		// saved value it writes "1.png".
		_fileSaveDestination = PlayerPrefs.GetInt("Level",1)+".png";
		_audio = GetComponent<AudioSource>();
		_animationComponent=GetComponent<Animation>();
		_cam = GameObject.Find ("Shot Camera").GetComponent<Camera> ();
		_mapCam = GameObject.Find ("Map-Camera").GetComponent<Camera> ();
		_gameManager = GameObject.Find ("Gamemanager");
		_enemySurvillance = GameObject.Find ("Enemy Survillance");
		_grayScale = Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>();
		_noiseAndGrain = Camera.main.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>();
	}
	public void OnMouseDown(){
		if(_crossStatus==Target_Stats.Un_Locked){
			BroadCastToParent();
			_crossStatus=Target_Stats.Locked;
			// The enum value indexes _animationNames: Locked is 1, so "Crosshair(Locked)" plays.
			_animationComponent.CrossFade(_animationNames[(int)_crossStatus]);
			Capture_Shot();
		}
	}
	void BroadCastToParent(){
		_enemySurvillance.BroadcastMessage ("WaitForDestruction",gameObject);
	}
	public void Capture_Shot(){
		_oldCulling = _cam.cullingMask;
		_mapoldCulling = _mapCam.cullingMask;
		// A mask of 0 makes both cameras render no layers while the screenshot is taken.
		_cam.cullingMask = 0;
		_mapCam.cullingMask = 0;
		_grayScale.enabled = true;
		_noiseAndGrain.enabled = true;
		_audio.PlayOneShot (_clips [0]);
		Application.CaptureScreenshot (_fileSaveDestination); 
		_capture = true;
		// Invoke finds the method by name, so renaming OldCulling stops the restore without a
		// compile error.
		Invoke ("OldCulling",0.2f);

	}
	public void OldCulling(){
		MakeBroadCast ();
		_grayScale.enabled = false;
		_noiseAndGrain.enabled = false;
		_cam.cullingMask = _oldCulling;
		_mapCam.cullingMask = _mapoldCulling;


	}

	void readImageFromFile(){

		byte[] fileData = System.IO.File.ReadAllBytes (_fileSaveDestination);
		Texture2D tex = new Texture2D (100, 100);
		tex.LoadImage (fileData);
	}

	public void MakeBroadCast(){
		Invoke ("MakeGlobalBroadCast", 1.0f);
	}
	void MakeGlobalBroadCast(){
		_gameManager.BroadcastMessage("GameStatusEvaluater",Gamemanager.GameStatus.Win);
	}
	void  Restore_Culling(){
		_grayScale.enabled = false;
		_noiseAndGrain.enabled = false;
		_cam.cullingMask = _oldCulling;
		_mapCam.cullingMask = _mapoldCulling;
	}
	void OnDestroy(){
		// The saved masks only hold real values after a capture. Without the flag, destroying an
		// unclicked crosshair would set both masks to 0.
		if (_capture)
			Restore_Culling();
	}
}
