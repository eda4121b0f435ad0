/*
 * Crosshair that passes a locked target to the player's missiles. A click while unlocked plays the
 * locked animation and sound and broadcasts this crosshair to the multi-targeting object. That
 * object replies through _broadCastReceiver with the target's Transform. The missile list is
 * rebuilt whenever the game manager raises its launch event.
 */
using UnityEngine;
using System.Collections.Generic;

public class Draw_CrossHair : MonoBehaviour {

	AudioSource _audio;
	public  AudioClip[] _clips;
	Animation _animationComponent;
	public enum Target_Stats{
		Un_Locked,
		Locked
	}
	Target_Stats _crossStatus;
	string[] _animationNames = {"Crosshair(Idle)", "Crosshair(Locked)"};
    GameObject _targetingModule;
    Transform _target;
	List<GameObject> _missiles = new List<GameObject>();
    public bool _firingStatus;
	// Use this for initialization
	void Awake () {

		_audio = GetComponent<AudioSource>();
		_animationComponent=GetComponent<Animation>();
		_targetingModule=GameObject.Find("Enemy Multi-Targeting System");
		_LoadMissile();
        // Subscribes to a static event until the crosshair is destroyed.
        Gamemanager._missile_Lauched += new Gamemanager._missileLauch(_reloadMissile);

	}
	public void OnMouseDown(){

        if (_crossStatus == Target_Stats.Un_Locked){
            _crossStatus = Target_Stats.Locked;
            _animationComponent.CrossFade(_animationNames[(int)_crossStatus]);
            _audio.PlayOneShot(_clips[0]);
            _broadCastMultitargeting();
        }
		
	}
	void _LoadMissile(){
		// Only "Missile#1" and "Missile#2" are tried, and a missing one is skipped, so the list
		// holds zero to two missiles.
		for (int _index=0; _index <2; _index++){
			if(GameObject.Find("Missile#"+(_index+1))!=null){
				_missiles.Add(GameObject.Find("Missile#"+(_index+1)));
			}
		}
  
	}
	void _broadCastMultitargeting(){
		_targetingModule.BroadcastMessage ("_broadCastReceiver", gameObject);

    }
    public void _broadCastReceiver(Transform _targetCoordinates){
        _target = _targetCoordinates;
        _firingStatus = true;
        _lockMissileTarget();
    }
    void _lockMissileTarget(){
        if (_missiles.Count > 0){
            // LockTarget ignores a missile that already has a target, so only unlocked missiles
            // take this one.
            foreach (GameObject _missile in _missiles)
                _missile.GetComponent<GuidedMissileSystem>().LockTarget(_target);
            // The first missile learns about this crosshair and leaves the list, so OnDestroy will
            // not cancel it.
            _missiles[0].BroadcastMessage("_crossHairReference",gameObject);
            _missiles.RemoveAt(0);
        }     
    }
    void OnDestroy(){
        // A new delegate built from the same method compares equal, so this removes the handler
        // added in Awake.
        Gamemanager._missile_Lauched -= new Gamemanager._missileLauch(_reloadMissile);
        foreach (GameObject _missile in _missiles){
            if (_missile != null)
                _missile.BroadcastMessage("Cancel_Missile_Launch");

        }
    }
    void _reloadMissile(){
        _missiles.Clear();
        for (int _index = 0; _index < 2; _index++){
            if (GameObject.Find("Missile#" + (_index + 1))!=null){
                _missiles.Add(GameObject.Find("Missile#"+(_index+1)));
            }
        }
    }
}
