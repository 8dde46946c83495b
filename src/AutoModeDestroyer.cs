/*
 * Removes its object through the pool manager when the current game mode isn't mode.
 */
using UnityEngine;

public class AutoModeDestroyer : MonoBehaviour {

	public GameMode mode;

	void Start(){
		if(mode!=Game.gameMode)
			ObjectPoolManager.DestroyPooled(this.gameObject);
	}
}
