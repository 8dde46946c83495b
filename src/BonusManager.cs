/*
 * Spawns bonus crates on a timer in a ring around the base. Spawning starts when the GameStarted
 * event fires, except in Single and Defend modes. Each EmmitRandomBonus call picks a bonus and
 * starts a coroutine that places a crate after a random delay. The same call also schedules the
 * next call after that same delay. _typesEmmited holds the types in the scene, newest first. It
 * blocks emitting the same type twice in a row and shrinks as BonusTaken events arrive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class BonusManager : MonoBehaviour
{
    /// <summary>
    /// Layer mask for the overlap test that keeps crates from spawning on top of objects in those
    /// layers.
    /// </summary>
    private const int CHECKLAYERS = 373760;
    public static BonusManager instance;
    public bool enable;
    public GameObject bonusBox;
    public GameObject bonusC4;
    public GameObject[] bonuses;
    public GameObject[] endlessBonuses;
    public float emmitRadius;
    public float distanceFromCenter;
    public float checkRadius;
    public int startAfterSeconds;
    public Vector2 emmitingIntervalRnd;
    float _interval;

    private readonly List<BonusType> _typesEmmited = new List<BonusType>();

    void Awake()
    {
        instance = this;
        EventManager.AddListener("GameStarted", StartIt);
        EventManager.AddListener("BonusTaken", OnBonusTaken);
    }


    void StartIt()
    {
        // The listener is removed first, so this setup runs once per manager.
        EventManager.RemoveListener("GameStarted", StartIt);
        if (Game.gameMode == GameMode.Single) return;
        if (Game.gameMode == GameMode.Defend) return;
        if (Game.gameMode == GameMode.Endless)
        {
            // In Endless mode the endless-only bonuses are added after the regular ones, which
            // keeps the regular indices unchanged.
            GameObject[] allBonuses = new GameObject[bonuses.Length + endlessBonuses.Length];
            bonuses.CopyTo(allBonuses, 0);
            System.Array.Copy(bonuses, allBonuses, 0);
            System.Array.Copy(endlessBonuses, 0, allBonuses, bonuses.Length, endlessBonuses.Length);
            bonuses = allBonuses;
        }

        _interval = UnityEngine.Random.Range(emmitingIntervalRnd.x, emmitingIntervalRnd.y);
        Invoke("EmmitRandomBonus", startAfterSeconds);
    }

    void OnBonusTaken(object bonusType)
    {
        // The event payload arrives as an object and is unboxed through int. Only the first
        // matching entry is removed, so duplicates are cleared one event at a time.
        _typesEmmited.Remove((BonusType)(int)bonusType);
    }
    

    void EmmitRandomBonus()
    {
        int rndInt = UnityEngine.Random.Range(0, bonuses.Length);
        GameObject bonusObject = bonuses[rndInt];
        // Random.value above 0.25 gives Attack mode a 75% chance of a C4 crate.
        if (Random.value > 0.25f && Game.gameMode == GameMode.Attack)
            bonusObject = bonusC4;


        BonusType bt = bonusObject.GetComponent<Bonus>().bonusType;

        if (Game.gameMode == GameMode.Endless && bonusObject.GetComponent<Bonus>().bonusType == BonusType.NO_BONUS)
        {
            // Overwrites the NO_BONUS slot in the array itself, so later picks at that index also
            // give bonuses[0].
            bonuses[rndInt] = bonuses[0];
            bonusObject = bonuses[0];
            bt = bonusObject.GetComponent<Bonus>().bonusType;
        }

        // If the pick matches the newest type still in the scene, the pick is retried in 0.5
        // seconds without starting a new interval.
        if (_typesEmmited.Count != 0 && _typesEmmited[0] == bt)
        {
            Invoke("EmmitRandomBonus", 0.5f);
            return;
        }

        _interval = UnityEngine.Random.Range(emmitingIntervalRnd.x, emmitingIntervalRnd.y);

        StartCoroutine_Auto(RandomBonusEmmiter(bonusObject, _interval));
        Invoke("EmmitRandomBonus", _interval);

    }

    IEnumerator RandomBonusEmmiter(GameObject bonus, float pause)
    {
        yield return new WaitForSeconds(pause);
        BonusType bt = bonus.GetComponent<Bonus>().bonusType;

        while (true)
        {
            Vector2 rnd = UnityEngine.Random.insideUnitCircle * emmitRadius;
            Vector3 randomCircuisPosition = new Vector3(rnd.x, 0, rnd.y);

            // Rejects points inside the inner radius, so crates land in a ring between
            // distanceFromCenter and emmitRadius. Each retry waits 0.2 seconds.
            while ((randomCircuisPosition - Vector3.zero).sqrMagnitude <= distanceFromCenter * distanceFromCenter)
            {
                rnd = UnityEngine.Random.insideUnitCircle * emmitRadius;
                randomCircuisPosition = new Vector3(rnd.x, 0, rnd.y);
                yield return new WaitForSeconds(0.2f);
            }

            randomCircuisPosition += Base.instance.center;
            // If the spot is blocked, the outer loop draws a fresh point on the next frame, and
            // keeps trying until a crate is placed.
            if (!Physics.CheckSphere(randomCircuisPosition, checkRadius, CHECKLAYERS))
            {

                randomCircuisPosition.y = 0.5f;
                GameObject boxObject = ObjectPoolManager.CreatePooled(bonusBox, randomCircuisPosition, bonusBox.transform.rotation);
                BonusBox box = boxObject.GetComponent<BonusBox>();
                // Assigning the bonus before the crate's Start runs lets that Start and Destroy
                // use it instead of a random pick.
                box.bonus = bonus;
                box.enabled = true;
                _typesEmmited.Insert(0, bt);

                yield return null;
                break;
            }

            yield return null;
        }

    }

    bool IsInSceneEqualsMax(int max, BonusType type)
    {

        int count = _typesEmmited.FindAll(delegate(BonusType t) { return t == type; }).Count;
        return count >= max;
    }

    void OnDestroy()
    {
        EventManager.RemoveListener("BonusTaken", OnBonusTaken);
    }
}
