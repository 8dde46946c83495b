/*
 * A TommyGun whose bullet is a Rocket: its Start and Shoot fire the pooled rockets.
 */
using UnityEngine;

public class RocketLauncher : TommyGun
{
}
