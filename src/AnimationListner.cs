using UnityEngine;

public class AnimationListner : MonoBehaviour {

	// Splash Complete call back function.
	public void SplashComplete(){
		gameObject.SetActive (false);

	}
	public void LoadLevel(){
		// Loads the scene by name, so a scene called "Gameplay" must be in the build.
		Application.LoadLevel ("Gameplay");
	}
}
