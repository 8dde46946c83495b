/*
 * Destroys its marker sphere on Start, and draws a half-unit wire sphere in the editor when
 * showGizmo is set.
 */
using UnityEngine;

public class WayPoint : MonoBehaviour {	
	public GameObject sphere;
	public bool showGizmo;
	void Start(){
		Destroy(sphere);
	}
	void Allign(){
		float posx = Mathf.Floor(transform.position.x/MovePoints.instance.gridSize * 2);
		float posz = Mathf.Floor(transform.position.y/MovePoints.instance.gridSize * 2);
		transform.position = new Vector3(posx,0,transform.position.z);
	}
	void OnDrawGizmos(){
		if (!showGizmo) 
			return;
		Gizmos.DrawWireSphere(transform.position,0.5f);
	}
}
