/*
 * EWave holds one wave's enemy transforms. The controller's Awake does nothing.
 */
using UnityEngine;

public class EWave
{
    public Transform[] enemies;
}
public class EnemyWavesController : MonoBehaviour
{
    void Awake()
    {
    }
}
