/*
 * Decal that starts at zero scale, grows each frame toward 2×2×1 by a deltaTime-weighted lerp, and
 * destroys its object after removeAfter seconds.
 */
using UnityEngine;

public class Blood : MonoBehaviour
{
    public int speed = 1;
    public int removeAfter = 5;
    private Transform thisTransform;

    void Awake()
    {
        thisTransform = transform;
        thisTransform.localScale = Vector3.zero;
        Invoke("Remove", removeAfter);
    }

    void Update()
    {
        thisTransform.localScale = Vector3.Lerp(thisTransform.lossyScale, new Vector3(2, 2, 1), Time.deltaTime);
    }
    void Remove()
    {
        Destroy(thisTransform.gameObject);
    }
}
