/*
 * A trigger contact with a "road"-tagged collider, while the car is enabled, reports a loss to
 * both the car and the scene.
 */
using UnityEngine;


public class V_CarPlayerColliderLose : MonoBehaviour
{
	public V_CarPlayer v_CarPlayer;

	void OnTriggerEnter(Collider pCollider)
	{
		if (v_CarPlayer.enabled) {
			GameObject goCol=pCollider.gameObject;

			if (goCol.tag=="road") {
				v_CarPlayer.OnGameLose();
				v_CarPlayer.v_SceneGame.OnGameLose();
			}
		}
	}
}
