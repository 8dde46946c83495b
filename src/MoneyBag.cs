/*
 * Moves a money bag between a carrier, the ground and a base using coroutines that lerp its
 * transform each frame, and marks it stolen when it leaves a layer-17 trigger. WasDroped,
 * DropedToTruck, PickUp and Drop each stop running coroutines first, so only the newest motion
 * drives bag. Both TransformTo versions clear isDroped on arrival. CheckIsStolen hands the bag to
 * Base and, if it is loose, destroys it two seconds later.
 */
using UnityEngine;
using System.Collections;

public class MoneyBag : MonoBehaviour
{
    public Transform bag;
    public Transform bagModel;
    public Transform shadow;
    public RadarObject radarIcon;

    public bool isDroped;

    [HideInInspector]
    public bool isInGame;

    [HideInInspector]
    public bool isInBase;

    [HideInInspector]
    public bool fromPlayer;

    bool _isBusy;

    public bool isBusy
    {
        get { return _isBusy; }
        set
        {
            _isBusy = value;

            // Shadow shows only while the bag is not busy; CheckIsStolen sets _isBusy directly, so
            // it leaves the shadow unchanged.
            shadow.gameObject.active = !value;
        }
    }

    /// <summary>
    /// Latches so the stolen handling runs once per bag.
    /// </summary>
    bool _isStolen;

    public void Init()
    {
        // bag is the transform the other methods move.
        bag = transform;
        fromPlayer = false;
        transform.parent = null;
        shadow.gameObject.active = true;
    }

    public void WasDroped(Vector3 dir, float dropDistance)
    {
        StopAllCoroutines();
        // Flattened so the slide stays horizontal.
        dir.y = 0;

        bag.parent = null;
        bag.Translate(0, -bag.position.y, 0);
        bag.eulerAngles = bag.eulerAngles.normalized;
        isDroped = true;
        shadow.gameObject.active = true;
        bagModel.GetComponent<Animation>().Play("Jump");

        // Time advances by speed * deltaTime until past 1, so speed 3 gives a slide of about a
        // third of a second.
        StartCoroutine_Auto(TransformTo(this, bag.position, bag.position + dir * dropDistance, 3));
    }
	
    public void DropedToTruck(Vector3 from, Vector3 dir, float dropDistance)
    {
        StopAllCoroutines();
        // Gives the slide a small rise of 0.2 * dropDistance.
        dir.y = 0.2f;

        bag.parent = null;
        isInBase = true;
        fromPlayer = false;
        bag.Translate(0, -bag.position.y , 0);
        bag.eulerAngles = bag.eulerAngles.normalized;
        shadow.gameObject.active = true;
        bagModel.GetComponent<Animation>().Play("Jump");
        StartCoroutine_Auto(TransformTo(this, from, from + dir * dropDistance, 3f));
    }

    public void PickUp(Transform from, Transform to)
    {
        CancelInvoke();
        StopAllCoroutines();
        isInBase = false;
        fromPlayer = false;
        // Made a trigger while carried.
        bag.GetComponent<Collider>().isTrigger = true;
        // This overload reads from and to every frame, so the bag follows them while they move.
        StartCoroutine_Auto(TransformTo(this, from, to, 3));
    }
	
    public void Drop(Vector3 to, Quaternion angle)
    {
        CancelInvoke();
        StopAllCoroutines();
        bag.parent = null;
        isBusy = false;
        isInBase = false;
        Vector3 from = bag.position, fromAngles = bag.eulerAngles;
        // The pose is set to the target at once, and the two coroutines then animate from the
        // saved old pose; speeds 7 and 8 take about 0.14 s and 0.125 s.
        bag.rotation = angle;
        bag.position = to;
        StartCoroutine_Auto(TransformTo(this, from, to, 7));
        StartCoroutine_Auto(RotateTo(this, fromAngles, angle.eulerAngles, 8));
    }

    private static IEnumerator TransformTo(MoneyBag mb, Transform from, Transform to, float speed = 2f)
    {
        float time = 0;

        while (time <= 1f)
        {
            mb.bag.position = Vector3.Lerp(from.position, to.position, time);
            mb.bag.rotation = Quaternion.Lerp(from.rotation, to.rotation, time);
            time += speed * Time.deltaTime;
            yield return null;
        }

        // The loop can stop short of time 1, so the final step snaps exactly onto the target.
        mb.bag.position = to.position;
        mb.isDroped = false;
    }

    static IEnumerator TransformTo(MoneyBag mb, Vector3 from, Vector3 to, float speed = 2f)
    {
        float time = 0;

        while (time <= 1f)
        {
            mb.bag.position = Vector3.Lerp(from, to, time);
            time += speed * Time.deltaTime;
            yield return null;
        }

        mb.bag.position = to;
        mb.isDroped = false;
    }

    private static IEnumerator RotateTo(MoneyBag mb, Vector3 from, Vector3 to, float speed = 2f)
    {
        float time = 0;

        while (time <= 1f)
        {
            mb.bag.eulerAngles = Vector3.Lerp(from, to, time);
            time += speed * Time.deltaTime;
            yield return null;
        }

        mb.bag.eulerAngles = to;
    }

    void OnCollisionStay()
    {
    }

    void OnTriggerExit(Collider trigger)
    {
        CheckIsStolen(trigger.transform);
    }

    void CheckIsStolen(Transform trigger)
    {
        // Bags flagged fromPlayer are never treated as stolen.
        if (fromPlayer)
            return;

        if (trigger.gameObject.layer == 17 && !_isStolen)
        {
            // A bag whose parent is on layer 12 is left alone.
            if (transform.parent != null && transform.parent.gameObject.layer == 12)
                return;

            Base.instance.SetBagIsOutOfgame(this);
            _isStolen = true;
            _isBusy = true;
            radarIcon.OnBecameVisible();
            radarIcon.enabled = false;
            SendMessageUpwards("SetImmMortal", null, SendMessageOptions.DontRequireReceiver);
            // Only a bag with no parent is destroyed; a parented one stays in place after being
            // marked.
            if (transform.parent == null)
            {
                Invoke("DestroyThis", 2f);
            }
        }
    }

    void DestroyThis()
    {
        Destroy(gameObject);
    }
}
