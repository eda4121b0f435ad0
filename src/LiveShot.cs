/*
 * Shows a saved image for the current level: 0.3 s after start it loads "<level>.png" from
 * persistent data, if present, into this RawImage.
 */
using UnityEngine;


public class LiveShot : MonoBehaviour 
{
	bool _missionType;

	UnityEngine.UI.RawImage _rawImage;

	void Start()
	{
		_rawImage = GetComponent<UnityEngine.UI.RawImage>();
		Invoke ("ReadImage", 0.3f);
	}

	public void ReadImage()
	{
		if (System.IO.File.Exists (Application.persistentDataPath + "/" + PlayerPrefs.GetInt ("Level", 1) + ".png")) 
		{
			byte[] _tempBytes = 
					System.IO.File.ReadAllBytes (Application.persistentDataPath + "/" + PlayerPrefs.GetInt ("Level", 1) + ".png");
			// LoadImage resizes the texture to the file's dimensions, so 328 is only the starting
			// size.
			Texture2D _tempTexture = new Texture2D (328, 328);
			_tempTexture.LoadImage (_tempBytes);
			_rawImage.texture = _tempTexture;
		}
	}
}
