/*
 * If "<_imageName>.png" exists in persistentDataPath, shows it in this object's RawImage;
 * otherwise the texture is left as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadImage : MonoBehaviour {

	public string _imageName;
	string _imagePath;
	RawImage _rawImage;
	Texture2D _readedTexture;

	void Awake(){
        _imagePath = _imageName+".png";
		_rawImage = GetComponent<RawImage>();
		ReadImageFromFile ();
	}
	void ReadImageFromFile(){
		if (System.IO.File.Exists (Application.persistentDataPath + "/" + _imagePath)) {
			byte[] _fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/" + _imagePath);
			// LoadImage resizes the texture to the image's own size, so 177×145 is only a starting
			// size.
			_readedTexture = new Texture2D(177,145);
			_readedTexture.LoadImage (_fileData);
			_rawImage.texture = _readedTexture;
            
        }
	}
}
