/*
 * Each frame, shows a "Camera Shot Cross" crosshair from Resources over every object tagged
 * "Missile Target" that lies within _detectionAngle of the player's forward direction and within
 * _detectionDistance. A target entering range is appended to _lockedTargets, with a new crosshair
 * at the same index in _lockedCrossHairs. Leaving range removes both and destroys the crosshair.
 * WaitForDestruction, broadcast by a clicked crosshair, marks the one crosshair whose destruction
 * is delayed.
 */
using UnityEngine;
using System.Collections.Generic;
public class Enemy_Locater : MonoBehaviour {

    const string _enemyTargetTag = "Missile Target";
    List<GameObject> _targets;
    AudioSource _audio;
    List<GameObject> _lockedTargets;
    /// <summary>
    /// Index i here is the crosshair for _lockedTargets[i]. Adds and removes keep the two lists
    /// aligned.
    /// </summary>
    List<GameObject> _lockedCrossHairs;
    GameObject _crossHair;
    GameObject _cameraShotCross;
    public AudioClip[] _clips;
    Transform _player;

    public float _detectionAngle;
    public float _detectionDistance;

    Camera _mainCamera;

    GameObject _destructionWait;
    /// <summary>
    /// Unity calls Awake before OnEnable, so the lists already exist here. Re-enabling rescans the
    /// tagged objects.
    /// </summary>
    void OnEnable() {
        loadTargets();
    }
    void Awake(){
        _targets = new List<GameObject>();
        _lockedTargets = new List<GameObject>();
        _lockedCrossHairs = new List<GameObject>();
        _audio = GetComponent<AudioSource>();
        _mainCamera = Camera.main;
        _cameraShotCross = Resources.Load("Camera Shot Cross") as GameObject;
        _player =  GameObject.FindGameObjectWithTag("Player").transform;
        loadTargets();
    }
    void Update(){
        processEnemies();
    }
    void processEnemies(){
        for (int _index = 0; _index < _targets.Count; _index++)    {
            if (isTargetInRange(_targets[_index])){               
                addLockedTarget(_targets[_index]);               
            }
            else{              
                removeLockedTarget(_targets[_index]);              
            }
        }
        refreshCrossHairPosition();
    }
    bool checkCrossHairList(GameObject _localCross){
        if (_lockedCrossHairs.Contains(_localCross))
            return true;
        return false;
    }
    void addCrossHair(){      
        _lockedCrossHairs.Add(Instantiate(_cameraShotCross, Vector3.zero, Quaternion.identity) as GameObject);
    }
    void removeCrossHair(int _localIndex){
        if (checkCrossHairList(_lockedCrossHairs[_localIndex])){
            GameObject _crossHairObject = _lockedCrossHairs[_localIndex];
            _lockedCrossHairs.Remove(_lockedCrossHairs[_localIndex]);
            if (_destructionWait != null && _destructionWait == _crossHairObject)
            {
                // The three-second delay lets the crosshair's 0.2 s restore and its win broadcast
                // a second later run; Invoke would drop them if the object were destroyed first.
                Destroy(_crossHairObject, 3.0f);
            }   
            else
                Destroy(_crossHairObject);
        }
    }
    public void WaitForDestruction(GameObject _localObject)
    {
        _destructionWait = _localObject;
    }
    void refreshCrossHairPosition(){
        if (CheckCamera()){
            for (int _index=0;_index<_lockedTargets.Count;_index++){
                Vector3 _targetScreenPosition = _mainCamera.WorldToScreenPoint(_lockedTargets[_index].transform.position);
                GUITexture[] _crossTextures = _lockedCrossHairs[_index].GetComponentsInChildren<GUITexture>();
                foreach (GUITexture _tex in _crossTextures)
                {
                    // Draws a 100-pixel square centred on the target: a target at screen point
                    // (400, 300) gets the rect (350, 250, 100, 100).
                    _tex.pixelInset = new Rect(_targetScreenPosition.x - 50.0f, _targetScreenPosition.y - 50.0f, 100.0f, 100.0f);
                }

            }
        }
    }
    /// <summary>
    /// While the main camera's object is inactive, the crosshairs stay where they were.
    /// </summary>
    bool CheckCamera(){
        if (_mainCamera.gameObject.activeSelf)
            return true;
        return false;
    }
   
    bool checkLockedTargetsList(GameObject _localTarget){
        if (!_lockedTargets.Contains(_localTarget))
            return false;
        return true;
    }
    void addLockedTarget(GameObject _localTarget){
        if (!checkLockedTargetsList(_localTarget)){
            _lockedTargets.Add(_localTarget);
            addCrossHair();           
        }
     
    }
    void removeLockedTarget(GameObject _localTarget){
        if (checkLockedTargetsList(_localTarget)){
            // The index is read before the target is removed, so it still points at the matching
            // crosshair.
            removeCrossHair(_lockedTargets.IndexOf(_localTarget));
            _lockedTargets.Remove(_localTarget);              
        }   
    }
    float playerToTargetAngle(GameObject _localTarget){
        Vector3 _vectorToTarget = (_localTarget.transform.position - _player.transform.position).normalized;
        return Vector3.Angle(_vectorToTarget, _player.forward);
    }
    bool isTargetInRange(GameObject _localTarget){
        // Both limits are inclusive. With 30° and 100 units, a target at 30° and 80 units locks,
        // but one at 31° does not.
        if (playerToTargetAngle(_localTarget) <= _detectionAngle && Vector3.Distance(_player.transform.position, _localTarget.transform.position)<=_detectionDistance)
            return true;
        return false;
    }
    void loadTargets(){
        _targets.Clear();
        GameObject[] _objects = GameObject.FindGameObjectsWithTag (_enemyTargetTag);
        foreach (GameObject _localObject in _objects){
            _targets.Add(_localObject);
        }
    }

}
