/*
 * Declares a sealed Unity component that has no fields or methods.
 */
using UnityEngine;

public sealed class SaveLoader : MonoBehaviour {
}
