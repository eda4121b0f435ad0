/*
 * Hides an object named "Next" on load when the saved level is 10.
 */
using UnityEngine;


public class PrivateScripts : MonoBehaviour 
{
	void Awake()
	{
		PersonalChecks ();
	}

	void PersonalChecks()
	{
		if (gameObject.name == "Next" && PlayerPrefs.GetInt ("Level", 1) == 10) 
		{
			gameObject.SetActive (false);
		}
	}
}
