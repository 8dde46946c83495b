/*
 * Removes the explosion effect object two seconds after it starts.
 */
using UnityEngine;
using System.Collections;

public class Explosion : MonoBehaviour
{

    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
}
