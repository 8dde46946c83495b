/*
 * Warms the object pool at scene start: it creates one pooled copy of each non-null prefab in
 * objects at the prefab's own pose, then hands them all back to the pool one second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreAllocater : MonoBehaviour
{
    public GameObject[] objects;
    List<GameObject> iobjects = new List<GameObject>();

    void Start()
    {
        foreach (var ob in objects)
        {
            if (ob != null)
            {
                GameObject obj = ObjectPoolManager.CreatePooled(ob, ob.transform.position, ob.transform.rotation);
                iobjects.Add(obj);
            }
        }

        // The delay keeps the copies alive for one second before Remove returns them.
        Invoke("Remove", 1);
    }

    void Remove()
    {
        foreach (var item in iobjects)
        {
            ObjectPoolManager.DestroyPooled(item);
        }
    }
}
