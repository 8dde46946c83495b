/*
 * Slides a shadow away once. Each start method unparents it and enables Update to move it along a
 * fixed direction at speed, and it stops after stopAfter seconds.
 */
using UnityEngine;

public class SlideShadow : MonoBehaviour
{
    public float speed = 3;
    public float stopAfter = 0.5f;
    private Transform thisTransform;
    private Vector3 slideTowards;

    void Awake()
    {
        enabled = false;
        speed = 3;
        thisTransform = transform;
    }

    public void StartSlide()
    {
        thisTransform.parent = null;
        Invoke("Deactivate", stopAfter);
        slideTowards = thisTransform.forward;
        enabled = true;
    }
    public void StartSlideSideways()
    {
        thisTransform.parent = null;
        Invoke("Deactivate", stopAfter);
        // The sideways slide moves along local x at -0.45 per unit of speed, because Translate
        // works in local space.
        slideTowards = new Vector3(-0.45f, 0, 0);
        enabled = true;
    }
    void Update()
    {
        thisTransform.Translate(slideTowards * Time.deltaTime * speed);
    }
    void Deactivate()
    {
        enabled = false;
    }
}
