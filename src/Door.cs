/*
 * Turns the door by copying the rotation of one of two marker transforms. The markers are
 * unparented on wake so that turning the door does not move them.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public Transform closePosition;
    public Transform openPosition;

    void Awake()
    {
        closePosition.parent = openPosition.parent = null;
    }

    public void CloseDoor()
    {
        transform.rotation = closePosition.rotation;
    }
    public void OpenDoor()
    {
        transform.rotation = openPosition.rotation;
    }
}
