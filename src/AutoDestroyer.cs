/*
 * Destroys its own GameObject once timer seconds have passed after Start.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroyer : MonoBehaviour {

	public float timer;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(timer);
		Destroy(this.gameObject);
	}

}
