/*
 * Reuses TommyGun's behaviour unchanged under its own type.
 */
using UnityEngine;

public class MiniGun : TommyGun
{
}
