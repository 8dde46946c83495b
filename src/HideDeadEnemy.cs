/*
 * Sinks a dead enemy into the ground. After pause seconds it moves the object down in 50 steps,
 * 0.02 seconds apart and speeding up, then disables itself.
 */
using UnityEngine;
using System.Collections;

public class HideDeadEnemy : MonoBehaviour
{
    public float pause;
    public Direction dir;
    public float speed = 0.01f;
    public int type;

    private WaitForSeconds wait = new WaitForSeconds (0.02f);
    private Transform thisTransform;

    void Awake()
    {
        thisTransform = transform;
    }
    public void Start()
    {
        speed = 0.01f;
        StartCoroutine(Disappear());
    }

    IEnumerator Disappear()
    {
        yield return new WaitForSeconds (pause);
        
        for (int i = 0; i < 50; i++)
        {
            thisTransform.Translate(new Vector3(0, -speed, 0));
            // Step size starts at 0.01 and grows by 0.075 times the frame time, so the drop
            // accelerates.
            speed += Time.deltaTime * 0.075f;
            yield return wait;
        }
        enabled = false;
    }

    public enum Direction
    {
        Forward,
        Back
    }
}
