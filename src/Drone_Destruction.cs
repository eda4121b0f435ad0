/*
 * On the first collision with anything not named "Track", sends LocalBroadCastReceiver to this
 * object and its children. _destroyed stops it from repeating while contact lasts.
 */
using UnityEngine;

public class Drone_Destruction : MonoBehaviour {

    bool _destroyed;
        
    void OnCollisionStay(Collision other) {
        if (other.gameObject.name != "Track" && !_destroyed)
            Destruction();
    }
    void Destruction() {
        LocalBroadCastSender();
        _destroyed = true;
    }

    void LocalBroadCastSender(){
        gameObject.BroadcastMessage("LocalBroadCastReceiver");
    }
}
