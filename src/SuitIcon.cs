/*
 * Holds a single Suit on its GameObject and adds no behaviour of its own.
 */
using UnityEngine;

public class SuitIcon : MonoBehaviour {
	public Suit suit;
}
