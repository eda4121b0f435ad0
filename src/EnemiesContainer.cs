/*
 * Counts LocalBroadCastReceiver messages and reports a win to the game manager when the count
 * reaches _totalTargets.
 */
using UnityEngine;

public class EnemiesContainer : MonoBehaviour{

    GameObject _gameManager;
    public int _totalTargets;
    int _localTargetCount;

    void Awake() {
        _gameManager = GameObject.Find("Gamemanager");
    }
    public void LocalBroadCastReceiver() {
        _localTargetCount++;
        if (LocalGameStatusCheck())        
            GlobalBroadCastSender();       
    }
    void GlobalBroadCastSender() {
        _gameManager.BroadcastMessage("GameStatusEvaluater",Gamemanager.GameStatus.Win);
    }
    bool LocalGameStatusCheck() {
        // The test is equality, so only the matching message sends the report. With 3 targets the
        // third sends it and a fourth would not.
        if (_localTargetCount == _totalTargets)
            return true;
        return false;
    }
}
