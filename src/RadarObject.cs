/*
 * Registers this object with Radar.instance when its renderer is no longer seen by any camera, and
 * unregisters it, freeing the radar icon, when seen again or disabled.
 */
using UnityEngine;

public class RadarObject : MonoBehaviour
{
    public int type;

    public Transform mainObject;

    [HideInInspector]
    public SpriteComponent sprite;

    GameObject thisObject;

    void Awake()
    {
        thisObject = gameObject;
    }

    public void OnBecameInvisible()
    {
        
        if (thisObject.active && enabled)
        {
            Radar.instance.AddObject(this);
        }
    }
    public void OnBecameVisible()
    {
        
        if (thisObject.active && enabled && sprite != null)
        {
            Radar.instance.RemoveObject(this);
        }
    }
    public void OnDisable()
    {
        if (sprite != null)
            Radar.instance.RemoveObject(this);
    }
}
