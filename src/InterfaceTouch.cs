/*
 * Drives the main menu through touches on 3D objects. Awake builds a hidden ring of sprite buttons
 * under a container parented to this camera and caches four panels under
 * "Canvas-Dependent-Interface". Each finished touch is raycast from this camera, and the hit
 * object's name picks an action: open a link, play a sound, or swap the panel held in
 * _currentActive. Most hits flip _mainMenuContentsInstances, and MainMenuControl then shows the
 * ring or tells each button to collapse through its PositionInformation component. OnBack returns
 * to the main panel.
 */
using UnityEngine;


public class InterfaceTouch : MonoBehaviour 
{
	//--Reference--
	AudioSource _interfaceAudio;
	
	/// <summary>
	/// Index 0 plays on a core tap, 1 on back, and 2 on the other buttons.
	/// </summary>
	public AudioClip[] _clips;
	public Sprite[] _mainMenuSprites;
	GameObject[] _menuComponents;

	GameObject _mainMenuContainer;

	public float _circleRadius = 1;
	public float _screenDistance = 0.39f;

	public bool _mainMenuContentsInstances = false;

	Ray _ray;
	RaycastHit _hit;
	/// <summary>
	/// Names for the ring buttons, matched by Update's name checks; it must hold at least as many
	/// entries as _mainMenuSprites.
	/// </summary>
	public string[] _controlButtons;
	//--Links--

	public string _moreGames;
	public string _facebook;
	public string _rateUs;

	GameObject _mainBackground;
	GameObject _levelSelectionBackground;
	GameObject _settingBackground;
	GameObject _shotsBackground;
	GameObject _currentActive;
	GameObject _thumbObject;

	//--Initializating--
	

	void Awake()
	{

		_interfaceAudio = GetComponent<AudioSource>();
		_interfaceAudio.ignoreListenerPause = true;
	
		_mainMenuContainer = new GameObject ("Main Menu Option Container");

		// Child order under the canvas: 0 main, 1 level selection, 2 shots, 3 settings.
		_mainBackground = GameObject.Find ("Canvas-Dependent-Interface").transform.GetChild (0).gameObject;
		_levelSelectionBackground = GameObject.Find ("Canvas-Dependent-Interface").transform.GetChild (1).gameObject;
		_shotsBackground = GameObject.Find ("Canvas-Dependent-Interface").transform.GetChild (2).gameObject;
		_settingBackground = GameObject.Find ("Canvas-Dependent-Interface").transform.GetChild (3).gameObject;

		_thumbObject = GameObject.Find ("Thumb Animation");
		// The thumb hint shows until the first core tap stores "Thumb Pointer" as 1.
		_thumbObject.SetActive ((PlayerPrefs.GetInt ("Thumb Pointer", 0) == 0)?true:false);

		//--Setting Menu Container To Parent--

		_mainMenuContainer.transform.parent = transform;
		_mainMenuContainer.transform.localPosition = Vector3.zero;

		_currentActive = _mainBackground;

		InstantiateCoreButtons (5.0f);


	}

	void Update()
	{

		// Every touch in the frame is handled, so two touches ending together run two raycasts.
		foreach (Touch _touch in Input.touches) 
		{
			if (_touch.phase == TouchPhase.Ended) 
			{
				_ray = GetComponent<Camera>().ScreenPointToRay (_touch.position);

				if (Physics.Raycast(_ray,out _hit))
				{
					// A core tap hides the thumb hint for good, flips the ring state and
					// reactivates the current panel.
					if (_hit.collider.gameObject.name == "Central Core")
					{
						PlayerPrefs.SetInt("Thumb Pointer", 1);
						_thumbObject.SetActive ((PlayerPrefs.GetInt ("Thumb Pointer", 0) == 0)?true:false);
						_interfaceAudio.PlayOneShot(_clips[0]);
						_mainMenuContentsInstances = (_mainMenuContentsInstances)?false:true;


						_currentActive.SetActive(true);
					}

					if(_hit.collider.gameObject.name == "moregames")
					{
						_mainMenuContentsInstances = (_mainMenuContentsInstances)?false:true;
						_interfaceAudio.PlayOneShot(_clips[2]);
						Application.OpenURL(_moreGames);
					}

					if(_hit.collider.gameObject.name == "facebook")
					{
						_mainMenuContentsInstances = (_mainMenuContentsInstances)?false:true;
						_interfaceAudio.PlayOneShot(_clips[2]);
						Application.OpenURL(_facebook);
					}

					if(_hit.collider.gameObject.name == "Rate Us")
					{
						_mainMenuContentsInstances = (_mainMenuContentsInstances)?false:true;
						_interfaceAudio.PlayOneShot(_clips[2]);
						Application.OpenURL(_rateUs);
					}



					if(_hit.collider.gameObject.name == "Settings")
					{	
						// The old panel is hidden before the reference is replaced, so only one
						// panel stays active.
						_currentActive.SetActive(false);

						_mainMenuContentsInstances = (_mainMenuContentsInstances)?false:true;
						_interfaceAudio.PlayOneShot(_clips[2]);

						_currentActive = _settingBackground;
						_currentActive.SetActive(true);
					}

					if(_hit.collider.gameObject.name == "Shots")
					{
						_currentActive.SetActive(false);

						_mainMenuContentsInstances = (_mainMenuContentsInstances)?false:true;
						_interfaceAudio.PlayOneShot(_clips[2]);

						_currentActive = _shotsBackground;
						_currentActive.SetActive(true);					
					}

					if(_hit.collider.gameObject.name == "Play")
					{
						// Play shows interstitials, then opens level selection.
						AdMediator.showInterstitial();
						AddsHandlerReference.AddsHandler.ShowInterstitial();
						_currentActive.SetActive(false);

						_mainMenuContentsInstances = (_mainMenuContentsInstances)?false:true;
						_interfaceAudio.PlayOneShot(_clips[2]);

						_currentActive = _levelSelectionBackground;
						_currentActive.SetActive(true);
					}
					// Runs after any hit, even one matching no button name, applying the current
					// flag.
					MainMenuControl();	
				}
				
			}
		}
	
	}//--End Method--

	
	// Cirlce Buttons Instances -> Called From Awake->Core Instance Method
	void InstantiateCoreButtons(float _localRadius)
	{
		//--Initial_Setup--
		_menuComponents = new GameObject[_mainMenuSprites.Length];

		
		for(int i=0; i <_mainMenuSprites.Length; i++)
		{
			// The BoxCollider lets the raycast hit the button, and PositionInformation receives
			// its ring position.
			_menuComponents[i] = new GameObject (_controlButtons[i], 
			                                     typeof(SpriteRenderer),
			                                     typeof(BoxCollider),
			                                     typeof(PositionInformation));
			_menuComponents [i].transform.parent = _mainMenuContainer.transform;
			_menuComponents[i].transform.localScale = new Vector3(3,3,3);
			// Layer 5 is Unity's built-in UI layer.
			_menuComponents[i].layer = 5;
			// Every button starts at the viewport centre, _screenDistance in front of this camera.
			_menuComponents[i].transform.position = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f,0.5f,_screenDistance));

			//--Defining_Behaviour--
			_menuComponents[i].GetComponent<BoxCollider>().size = new Vector3(0.5f,0.5f,0.1f);
			_menuComponents[i].GetComponent<SpriteRenderer>().sprite = _mainMenuSprites[i];

			//--Positioning Object--
			CirclePostion(i, _menuComponents[i]);

			// Buttons start hidden; ActivateMenuItems first shows them.
			_menuComponents[i].SetActive (false);
		}
	}// -- End Method --

	void CirclePostion(int _localIndex, GameObject _localGameobject)
	{
		// Angles are evenly spaced: with 6 sprites, index 1 gets 60 degrees, giving the
		// unit-circle point (0.5, 0.866).
		float angle = _localIndex*2*Mathf.PI / _mainMenuSprites.Length;
		float x = Mathf.Cos(angle);
		float y = Mathf.Sin(angle);

		// The world point is converted to viewport coordinates and stored as the button's target.
		_localGameobject.GetComponent<PositionInformation> ()._setAssignedPosition 
															= GetComponent<Camera> ().WorldToViewportPoint (new Vector3 (x, y, 0));

	} //-- End Method --

	void MainMenuControl()
	{
		if (_mainMenuContentsInstances) 
		{
			ActivateMenuItems();
		}
		else
		{
			DactivateMenuItems();
		}
	}//--End Method--

	void ActivateMenuItems()
	{
		for (int i = 0; i < _menuComponents.Length; i++) 
		{
			_menuComponents[i].gameObject.SetActive(true);
			_menuComponents[i].gameObject.GetComponent<PositionInformation>()._expand = true;
		}

	}//--End Method--

	void DactivateMenuItems()
	{
		for (int i = 0; i < _menuComponents.Length; i++) 
		{
			// Collapsing only clears _expand; the buttons stay active.
			_menuComponents[i].gameObject.GetComponent<PositionInformation>()._expand = false;
		}	
	}//--End Method -  Controlling Dactivation--

	public void OnBack()
	{
		_interfaceAudio.PlayOneShot(_clips[1]);
		_currentActive.SetActive(false);
		_mainBackground.SetActive (true);
		// Back always lands on the main panel, whichever panel was open.
		_currentActive = _mainBackground;
	}


}
