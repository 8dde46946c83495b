/*
 * Keeps the list of money bags in play and the bag count shown on the HUD. Init works by game
 * mode: Endless disables the component, Defend registers each child MoneyBag as sitting in the
 * base, and other modes destroy those children. Enemies query GetNearestBag, stolen and returned
 * bags adjust the static bagsInTruck counter, and removing the last bag from the list sets the
 * game's baseIsEmpty flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class Base : MonoBehaviour
{
    public int totalBags;
    public static float radius;
	public Vector3 center;
    public static int bagsInTruck = 0;
    public static Base instance;

    private MoneyBag[] _basePieces;
	private List<MoneyBag> bags;
	private SphereCollider _collider;
    private int length;
    private MoneyBag nearestBag;
    private float distance;
    private float sqrDistance;


    void Awake()
    {
        instance = this;
        // Static fields keep their values across scene loads, so they are reset each time a Base
        // wakes.
        bagsInTruck = 0;
        radius = 6;
		_collider = GetComponent<Collider>() as SphereCollider;
        center = transform.position;
        bags = new List<MoneyBag>();
    }

    public void Init()
    {
        if (Game.gameMode == GameMode.Endless)
        {
            enabled = false;
            return;
        }
        Debug.Log("Base was inited");
        _basePieces = GetComponentsInChildren<MoneyBag>();
        length = _basePieces.Length;
        for (int i = 0; i < length; i++)
        {
            MoneyBag m = _basePieces[i];
            if (Game.gameMode == GameMode.Defend)
            {
                AddBag(m);
                // In Defend mode each starting bag counts as already held, so bagsInTruck rises by
                // one per child and the HUD is updated each time.
                BagReturned();
                m.Init();
                m.isInBase = true;
            }
            else
            {
                Destroy(m.gameObject);
            }
        }
        
        HUDController.instance.SetBagCount(bags.Count);
    }

    public void Resume( List<MoneyBag> _bags )
    {
        Debug.Log("base was resumed");
        bags = _bags;
        HUDController.instance.SetBagCount(totalBags);
    }

    public MoneyBag GetNearestBag(Vector3 from)
    {
        // The starting best is a squared distance of 100, so bags 10 or more units away are never
        // chosen and null comes back when no free bag is closer. For example, a free bag 6 units
        // away gives 36 and is kept.
        distance = 100f;
        nearestBag = null;
        length = bags.Count;
        for (int i = 0; i < length; i++)
        {
            sqrDistance = (from - bags[i].bag.position).sqrMagnitude;
            if (sqrDistance < distance && !bags[i].isBusy)
            {
                nearestBag = bags[i];
                distance = sqrDistance;
            }
        }
        return nearestBag;
    }
    public void SetBagIsOutOfgame(MoneyBag bag)
    {
        totalBags--;
        bags.Remove(bag);
        if (bags.Count == 0)
        {
            Game.instance.baseIsEmpty = true;
        }
    }
    public void SetBagIsStolen()
    {
        bagsInTruck--;
        EventManager.Invoke("BagStolen");
        EventManager.Invoke("ShowMessage", (int)MessageType.BagtStolen);
        HUDController.instance.SetBagCount(bagsInTruck);
    }
    public List<MoneyBag> GetAllBagsInGame()
    {
        return bags;
    }
    public void BagReturned()
    {
        bagsInTruck++;
        HUDController.instance.SetBagCount(bagsInTruck);
    }
    public void AddBag(MoneyBag bag)
    {
        bags.Add(bag);
        bag.isInGame = true;
        totalBags++; 
    }
    
}
