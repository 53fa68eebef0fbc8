/*
 * Declares three parameterless callbacks for a game scene: zero seconds reached, game lost and
 * game won.
 */
using UnityEngine;

public interface I_Game
{
    void OnZeroSecond();
	void OnGameLose ();
    void OnGameWin ();
}
