/*
 * Acts as a win trigger: when a collider enters while the scene component is enabled, the scene
 * and the player car both get OnGameWin. The trigger then destroys itself, so it fires only once.
 */
using UnityEngine;

public class checkWin : MonoBehaviour {
    public V_SceneGame v_SceneGame;
	

    
    void OnTriggerEnter(Collider other)
    {
        if (v_SceneGame.enabled == true)
        {
            v_SceneGame.OnGameWin();
            v_SceneGame.v_CarPlayer.OnGameWin();
            Destroy(gameObject);
        } 
    }

}
