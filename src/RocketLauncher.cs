/*
 * A Weapon subclass whose own Start and Update are empty.
 */
using UnityEngine;

public class RocketLauncher : Weapon
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
