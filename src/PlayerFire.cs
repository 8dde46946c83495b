/*
 * Holds public fire settings: a fire strength and the next colour.
 */
using UnityEngine;

public class PlayerFire : MonoBehaviour {
    public float fireStrength = 500;
    public Color nextColor = Color.red;
}
