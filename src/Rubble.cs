/*
 * When LocalBroadCastReceiver arrives, as Drone_Destruction sends it down its hierarchy, turns
 * this object into falling debris. One second later it reports a loss to the game manager.
 */
using UnityEngine;

public class Rubble : MonoBehaviour {

    AudioSource _audio;
    public AudioClip _clip;
    Rigidbody _rigidBody;
    BoxCollider _collider;
    Transform _parent;
    GameObject _gameManager;

    void Awake() {
        _audio = GetComponent<AudioSource>();
        _rigidBody = GetComponent<Rigidbody>();
        _collider = GetComponent<BoxCollider>();
        _parent = transform.parent;
        _gameManager = GameObject.Find("Gamemanager");
    }
    void Destruction() {
        transform.GetChild((transform.childCount-1)).GetComponent<ParticleSystem>().Play();
        _rigidBody.isKinematic = false;
        _rigidBody.useGravity = true;
        _collider.enabled = true;
        _audio.PlayOneShot(_clip);
        // All but the last four children are blackened: with 10 children, that is indices 0 to 5.
        for (int _index = 0; _index < (transform.childCount -4); _index++) {
            transform.GetChild(_index).gameObject.GetComponent<MeshRenderer>().material.color = Color.black;
        }
        transform.parent.GetChild(0).parent = transform;
        transform.parent = null;
        // _parent was saved in Awake because transform.parent is null after the line above.
        _parent.gameObject.SetActive(false);
    }
    public void LocalBroadCastReceiver() {
        Destruction();
        MakeInvokeCall();
    }
    public void MakeInvokeCall() {
        Invoke("MakeGlobalBroadCast", 1.0f);
    }
    void MakeGlobalBroadCast() {
        _gameManager.BroadcastMessage("GameStatusEvaluater",Gamemanager.GameStatus.Lose);
    }
}
