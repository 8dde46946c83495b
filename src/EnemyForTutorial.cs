/*
 * Tutorial variant of the basic enemy: static ones target the player, while the others head for
 * the nearest money bag and pick it up when a forward sphere cast touches it. It is destroyed
 * outright rather than pooled, and freezing disables the component directly.
 */
using UnityEngine;

public class EnemyForTutorial : EnemyOne {

    public bool isStatic;

    public override void Start()
    {
        base.Start();
        moneyBag = Base.instance.GetNearestBag(thisTransform.position);
        EventManager.AddListener("FreezGame", Freez);
    }

    protected override void LookForTarget()
    {
        target = isStatic ? player : Base.instance.GetNearestBag(thisTransform.position).bag;
    }

    protected void LookForward()
    {
        forward = thisTransform.forward;
        if (isStatic)
        {
            return;
        }
        // The pickup needs the hit object to be on layer 13 and this enemy not already carrying a
        // bag.
        if (!isCaringTheBag && Physics.SphereCast(raycastPoint.position, 0.4f, thisTransform.forward, out hit, lookForward, lookForwardLayers) && hit.transform.gameObject.layer == 13)
        {
            GotMoney(hit.transform.GetComponent<MoneyBag>());
        }
    }

    protected override void Dead()
    {
        EventManager.RemoveListener("FreezGame", Freez);
        // Re-enables first because a freeze may have disabled the component, and base Dead returns
        // early when it is disabled.
        enabled = true;
        base.Dead();
    }

    protected override void DestroyThis()
    {
        StopAllCoroutines();
        CancelInvoke();

        if (target.name == "_")
        {
            ObjectPoolManager.DestroyPooled(target.gameObject);
        }

        ObjectPoolManager.DestroyPooled(shadow.gameObject);
        shadow = null;
        EventManager.RemoveListener("FreezGame", Freez);
        Destroy(gameObject);
    }

    public void Freez(object isFreez)
    {
        enabled = !(bool)isFreez;
    }
}
