/*
 * Captures "CameraShots.png" with the shot camera's culling mask zeroed and the main camera's
 * grayscale and grain effects on. OldCulling restores both 0.1 s later.
 */
using UnityEngine;

public class Camera_Shot : MonoBehaviour {

	Camera cam;
	const string _shotsInitials="CameraShots.png";
	int _oldCulling;
	UnityStandardAssets.ImageEffects.Grayscale _grayScale;
	UnityStandardAssets.ImageEffects.NoiseAndGrain _noiseAndGrain;
	
	void Awake(){
		cam = GameObject.Find ("Shot Camera").GetComponent<Camera> ();
		_grayScale = Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>();
		_noiseAndGrain = Camera.main.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>();
	}
	public void Capture_Shot(){
		// OldCulling puts back the mask saved here, so each capture must be followed by its
		// restore.
		_oldCulling = cam.cullingMask;
		cam.cullingMask = 0;
		_grayScale.enabled = true;
		_noiseAndGrain.enabled = true;
		// A relative name lands in persistentDataPath on the phone, the path printed below.
		Application.CaptureScreenshot (_shotsInitials);
		print (Application.persistentDataPath+"/"+_shotsInitials);
		Invoke ("OldCulling",0.1f);
	}
	public void OldCulling(){
		_grayScale.enabled = false;
		_noiseAndGrain.enabled = false;
		cam.cullingMask = _oldCulling;

	}
}
