/*
 * Loads the MainMenu scene on any left mouse button press.
 */
using UnityEngine;

public class changescene : MonoBehaviour {
	void Update () {
		if (Input.GetMouseButtonDown(0))
			Application.LoadLevel("MainMenu");
	}
}
