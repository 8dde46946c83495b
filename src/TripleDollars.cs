/*
 * Moves its child Bonus objects to the scene root and then destroys itself, leaving the bonuses in
 * place.
 */
using UnityEngine;

public class TripleDollars : MonoBehaviour
{
    void Start()
    {
        Bonus[] bonuses = GetComponentsInChildren<Bonus>();
        foreach (Bonus b in bonuses)
        {
            b.transform.parent = null;
        }
        Destroy(this.gameObject);
    }
}
