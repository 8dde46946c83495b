/*
 * After a 0.02 s wait, shifts this object by offset once if the screen height equals y.
 */
using UnityEngine;
using System.Collections;

public class PosFixer : MonoBehaviour
{

    public float y;
    public Vector3 offset;

	// Use this for initialization
	IEnumerator Start () {
        yield return new WaitForSeconds(0.02f);
        if (Screen.height == y)
        {
            transform.position += offset;
        }
	}
}
