using UnityEngine;


/// <summary>
/// Steps an Animation clip by hand so it keeps moving while Time.timeScale is 0.
/// </summary>
[RequireComponent (typeof (Animation))]

public class AnimationPlayer : MonoBehaviour 
{
	//--Linking_Variables--

	Animation _animationComponent;
	public string _animationName;

	//--Behaviour--

	public enum AnimationDirection
	{
		Forward,
		Reverse
	}
	
	public AnimationDirection _animationDirection;
	public enum AnimationType
	{
		Loop,
		Once
	}

	public AnimationType _animationType = AnimationType.Once;

	float _accumilativeTime;
	bool _animtionModePlay;
	public float _animationSpeed;

	void OnDisable()
	{
		// Rewinds the clip and the timer so the animation starts from the beginning the next time
		// this object is enabled.
		_animationComponent [_animationName].time = 0;
		_accumilativeTime = 0;
	}

	void Awake()
	{
		//--Initializing--
		_animationComponent = GetComponent<Animation>();
		_animationComponent [_animationName].enabled = true;
		_animationComponent [_animationName].blendMode = AnimationBlendMode.Blend;
		_animationComponent [_animationName].weight = 1.0f;
	
	}

	//--Update Called--
	void Update()
	{
		// The update runs only while the game is paused; at normal speed the clip is not driven by
		// this script.
		if (Time.timeScale == 0) 
		{
			OnAnimationUpdate(); //--Calling_Animation_Update--
		}
	}

	void OnAnimationUpdate()
	{

		// A speed of 0 counts as 1 here, not as stopped.
		if (_animationSpeed == 0) 
		{
			_accumilativeTime += Timer.deltaTime;
		}
		else
		{
			_accumilativeTime += Timer.deltaTime*_animationSpeed;
		}
		
		Play(); //--Animation_Playing--
	} //--End Method--

	//--Behaviours--

	void OnLoop()
	{
		if (_accumilativeTime >= _animationComponent[_animationName].length) 
		{
			_accumilativeTime = 0;
		}
	} //--End Method--

	void OnForward()
	{
		_animationComponent [_animationName].speed = 1f;
	} //--End Method--

	void OnBackward()
	{
		_animationComponent [_animationName].speed = -1f;
	} //--End Method--

	void Play()
	{

		if (_animationDirection == AnimationDirection.Forward)
			OnForward ();
		else
			OnBackward ();

		
		// Time is normalized by the clip length: 0.5 s into a 2 s clip gives 0.25, and 0.75 in
		// Reverse, which counts back from the end. Once mode never resets, so normalizedTime goes
		// past 1, or below 0 in Reverse.
		_animationComponent [_animationName].normalizedTime =  
							_accumilativeTime/_animationComponent [_animationName].length;
		if (_animationDirection == AnimationDirection.Reverse)
			_animationComponent [_animationName].normalizedTime = 1 - _animationComponent [_animationName].normalizedTime;

		// Only a Loop clip wraps back to its start.
		if (_animationType == AnimationType.Loop)
			OnLoop (); 
		
	}
	//--End Method--
}
