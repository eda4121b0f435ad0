/*
 * Missile that flies at a locked target. LockTarget keeps the first non-null target. launchMissile
 * only acts while locked: it adds a Rigidbody, starts particles and sound, and destroys the
 * missile after _missileLife seconds. Once launched, Update steers toward a point ahead of the
 * target and raises speed, and FixedUpdate sets velocity for the Guided type.
 * Cancel_Missile_Launch clears the lock.
 */
using UnityEngine;

public class GuidedMissileSystem : MonoBehaviour {

    private AudioSource _audio;
    public AudioClip[] _missileClips;
    Rigidbody _rigidody;
    ParticleSystem _missileParticles;
    Transform _lockedTargetCordinates;
    bool _targetLockedStatus;
    public float _missileLife = 10f;
    public float _initialSpeed;
    public float _maxSpeed;
    public float _speedIncrements;
    public MissileType _missileType = MissileType.Unguided;
    bool _missileLaunch;
    Vector3 _oldTargetPosition;
    Vector3 _newTargetPostion;

    GameObject _objectCrossHair;

    public bool _getLauchStatus{
        get{ 
            return _missileLaunch;
        }
    }

    void Awake(){
        _audio = GetComponent <AudioSource>();
        _missileParticles = GetComponentInChildren<ParticleSystem>();
    }

    void FixedUpdate () {
        if(_missileLaunch)
           _localFixedUpdate();
    
    }
    void Update(){
        if (_missileLaunch)
            _guidedmissilepositionalUpdates();
    }

    void _localFixedUpdate(){
        if (_missileType == MissileType.Guided)
            _initiateGuidedMissileSystem();
        else
            _initializeUnguidedMissileSystem();
    }
    public void _crossHairReference(GameObject _localCross){
       _objectCrossHair = _localCross;
    }
    public void LockTarget(Transform target){
        if (_targetLockedStatus==false && target!=null){
            _lockedTargetCordinates = target;
            // Seeding the old position makes the first frame's delta equal to the target's
            // movement since the lock.
            _oldTargetPosition = target.position;     
            _targetLockedStatus = true;
        }
    }
    public void launchMissile(){
        if (_targetLockedStatus){
            Destroy (gameObject,_missileLife);
            _missileLaunch = true;
            _missileParticles.Play ();
            _rigidody = gameObject.AddComponent<Rigidbody>();
            _rigidody.mass = 1.0f;
            _rigidody.angularDrag = 1.0f;
            _rigidody.drag = 1.0f;
            _audio.PlayOneShot (_missileClips [0]);
        }
    }
    public void Cancel_Missile_Launch(){
        _targetLockedStatus = false;
    }

    void _initiateGuidedMissileSystem(){
        Vector3 _newVelocity = transform.rotation * Vector3.forward * _initialSpeed;
        // Time.fixedTime is seconds since start and Lerp clamps t to 1, so after the first second
        // the velocity is set to _newVelocity outright.
        _rigidody.velocity = Vector3.Lerp (_rigidody.velocity,_newVelocity,Time.fixedTime);
    }

    void _initializeUnguidedMissileSystem(){
    }
    void _guidedmissilepositionalUpdates(){
        // If the target is destroyed, the missile keeps steering at its last known position.
        var target = _lockedTargetCordinates == null ? _oldTargetPosition : _lockedTargetCordinates.position;
        var delta = target - _oldTargetPosition;
        // Distance divided by distance per frame: 50 units at speed 20 with 0.02 s frames is 50 /
        // 0.4 = 125 frames.
        var framesToTarget = (transform.position - target).magnitude / (_initialSpeed * Time.smoothDeltaTime);
        // The lead point extends last frame's target movement over those frames, so a step of 0.1
        // units gives a point 12.5 units ahead.
        _newTargetPostion = target + delta * framesToTarget;
        var lookRotation = Quaternion.LookRotation(_newTargetPostion - transform.position);
        // Turns 10 × smoothDeltaTime of the way per frame, which is 0.2 at 0.02 s.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.smoothDeltaTime * 10);
        MissileSpeedControl();
        // The target's real position is the base for the next frame's movement.
        _oldTargetPosition = target;

    }
    /// <summary>
    /// _initialSpeed is overwritten, so after launch it holds the current speed. Rising from 20 by
    /// 5 a second to a max of 40 takes 4 s.
    /// </summary>
    void MissileSpeedControl(){
        // Speed grows toward _maxSpeed by _speedIncrements a second and is then clamped.
        if (_initialSpeed < _maxSpeed)
            _initialSpeed += _speedIncrements * Time.deltaTime;
        if (_initialSpeed >= _maxSpeed)
            _initialSpeed = _maxSpeed;
    }

}
