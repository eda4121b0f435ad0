/*
 * Locks tagged "Missile Target" objects within the sighting angle and locking distance of the
 * player, and pairs each with a "Cross Hair" crosshair from Resources. Any change to the locked
 * set destroys every crosshair and creates fresh ones, so _lockedCross[i] belongs to
 * _lockedtargets[i]. Each target is sent its new crosshair through "_addCross". A clicked
 * Draw_CrossHair broadcasts itself to _broadCastReceiver, which answers with the matching target's
 * Transform. _removeMissile stops scanning a target and rebuilds the crosshairs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Multitargeting : MonoBehaviour {

    const string _Enemy_Tags = "Missile Target";
    public float _maxmSightingAngle;
    public float _maxmLockingDistance;
    AudioSource _audio;
    public AudioClip[] _clips;

    Transform _player;
    GameObject _crossHair;

    Camera _mainCamera;

    List<GameObject> _lockedtargets = new List<GameObject>();
    List<GameObject> _lockedCross = new List<GameObject>();
    List<GameObject> _targets = new List<GameObject>();

    /// <summary>
    /// Unity calls OnEnable after Awake. Clearing first stops the targets Awake added from being
    /// listed twice.
    /// </summary>
    void OnEnable(){
        _targets.Clear();
        GameObject[] _objects = GameObject.FindGameObjectsWithTag(_Enemy_Tags);
        foreach (GameObject _target in _objects){
            _targets.Add(_target);
        }
    }
    void Awake()
    {
        _audio = GetComponent<AudioSource>();
        _player = GameObject.FindGameObjectWithTag("Player").transform;
        _crossHair =Resources.Load("Cross Hair") as GameObject;
        _mainCamera = Camera.main;
        GameObject[] _objects = GameObject.FindGameObjectsWithTag(_Enemy_Tags);
        foreach (GameObject _target in _objects){
            _targets.Add(_target);
        }
    }

	void Update() {
		Target_Input_Procesing();
    }
    // Functions which calculate the angle and distance between the target and the player.
    float Player_to_Target_Angle(Transform _localtarget) {
        Vector3 _direction = (_localtarget.transform.position - _player.transform.position).normalized;
        return Vector3.Angle(_direction, _player.forward);
    }
    float Player_to_Target_Distance(Transform _localTarget) {
        return Vector3.Distance(_player.position,_localTarget.position);
    }
    // This function simply processes the input received from the systems.
    void Target_Input_Procesing() {
        for (int _index = 0; _index < _targets.Count; _index++) {
            float _angle = Player_to_Target_Angle(_targets[_index].transform);
            float _distance = Player_to_Target_Distance(_targets[_index].transform);
            if (_angle <= _maxmSightingAngle && _distance <= _maxmLockingDistance) {
                if (!_lockedtargets.Contains(_targets[_index])) {
                    // _clips[0] is the lock sound, and _clips[1] below is the unlock sound.
                    _audio.PlayOneShot(_clips[0]);
                    _lockedtargets.Add(_targets[_index]);
                    // Rebuilding from scratch rather than adding one crosshair keeps indices
                    // aligned after removals too.
                    Refresh_Fire_Data_Structure();
                }
            }
            else {
                if (_lockedtargets.Contains(_targets[_index])) {
                    _audio.PlayOneShot(_clips[1]);
                    _lockedtargets.Remove(_targets[_index]);
                    Refresh_Fire_Data_Structure();
                }
            }
        }
		Refresh_Cross_Hair_Position ();
    }
    void Refresh_Fire_Data_Structure() {
        Delete_Fire_Data();
        for (int _index = 0; _index < _lockedtargets.Count; _index++) {
            GameObject _crossHairInstantiator = Instantiate(_crossHair, Vector3.zero, Quaternion.identity) as GameObject;
            _lockedCross.Add(_crossHairInstantiator);
            // The message gives the target the crosshair object just created for it.
            _lockedtargets[_index].BroadcastMessage("_addCross", _crossHairInstantiator);
        }
    }
    bool CheckCamera(){
        if (_mainCamera.gameObject.activeSelf)
            return true;
        return false;
    }
    void Refresh_Cross_Hair_Position() {
        if (CheckCamera()) {
            for (int _index = 0; _index < _lockedtargets.Count; _index++) {
                Vector3 _targetScreenPos = _mainCamera.WorldToScreenPoint(_lockedtargets[_index].transform.position);
                GUITexture[] _crossTextures = _lockedCross[_index].GetComponentsInChildren<GUITexture>();
                foreach (GUITexture _tex in _crossTextures) {
                    // Draws a 100-pixel square centred on the target's screen point, as in
                    // Enemy_Locater.
                    _tex.pixelInset = new Rect(_targetScreenPos.x - 50.0f, _targetScreenPos.y - 50.0f, 100.0f, 100.0f);
                }
            }
        }
    }


    void Delete_Fire_Data() {
        for (int _index = 0; _index < _lockedCross.Count; _index++) {
            Destroy(_lockedCross[_index]);
        }
        _lockedCross.Clear();
    }
    public void _broadCastReceiver(GameObject _targetCrossObject) {
        // A crosshair destroyed by a rebuild is no longer listed, so a click on it gets no reply.
        if (_lockedCross.Contains(_targetCrossObject)) {
            int _index = _lockedCross.IndexOf(_targetCrossObject);           
            _localBroadCaster(_lockedtargets[_index].transform,_targetCrossObject);
        }
    }
    void _localBroadCaster(Transform _localPositionTransform,GameObject _crossObject) {
        // Draw_CrossHair._broadCastReceiver takes this Transform and locks its missiles onto it.
        _crossObject.BroadcastMessage("_broadCastReceiver", _localPositionTransform);
        
    }
    public void _removeMissile(GameObject _localTarget) {
        // This is -1 when the target is not locked; the indexed removal below only runs when it is
        // locked.
        int _index = _lockedtargets.IndexOf(_localTarget);
        if (_lockedtargets.Contains(_localTarget) && _lockedCross.Count > 0) {
            if (_lockedtargets.Remove(_localTarget) && _targets.Remove(_localTarget)) {
                // This crosshair leaves _lockedCross here, so the rebuild below does not destroy
                // it.
                _lockedCross.RemoveAt(_index);
            }
        }
        else {
            // A target that was not locked is dropped from scanning, so it can never be locked
            // again.
            _targets.Remove(_localTarget);
        }
        Refresh_Fire_Data_Structure();
        print("Left over Targets="+_lockedtargets.Count+" Left cross:"+_lockedCross.Count);
    }      
}
