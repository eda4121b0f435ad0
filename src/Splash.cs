/*
 * Splash scene: Awake runs ad and screen setup, sets auto-rotation, then loads "Main Menu" two
 * seconds later through Invoke.
 */
using UnityEngine;


public class Splash : MonoBehaviour 
{

	void Awake()
	{
		AddsHandlerReference.AddsHandler.SetSplashPreferences ();
		AddsHandlerReference.AddsHandler.ScreenNeverSleep ();
		AddsHandlerReference.AddsHandler.ChacheChartBoost ();
		Screen.orientation = ScreenOrientation.AutoRotation;
		Invoke("LoadMainMenu",2f);
	}

	public void LoadMainMenu()
	{
		Application.LoadLevel ("Main Menu");
	}
}
