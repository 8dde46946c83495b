/*
 * Spawns money bags at the bank's position in Robbery mode. On the GameStarted event it either
 * starts a loop that drops a pooled bag every two seconds, or, in any other mode, stops its
 * invokes and coroutines.
 */
using UnityEngine;
using System.Collections;

public class Bank : MonoBehaviour
{
    public GameObject bagPrefab;
    public float maxAtTime;
    public static Bank instance;
    private readonly WaitForSeconds pause = new WaitForSeconds(2f);

    void Awake()
    {
        instance = this;
        EventManager.AddListener("GameStarted", StartIt);
    }

    public void StartIt()
    {
        if (Game.gameMode == GameMode.Robbery)
        {
            StartMakeMoney();
        }
        else
        {
            CancelInvoke();
                StopAllCoroutines();
        }
    }
    private void StartMakeMoney()
    {
        StartCoroutine(MakeMoney());
    }

    private void StoptMakeMoney()
    {
        StopAllCoroutines();
    }

    IEnumerator MakeMoney()
    {
        while (true)
        {
            // The sphere has radius 1 and only layer 13 is tested, so a bag still lying on the
            // spot blocks a new one and at most one bag waits here at a time.
            Collider[] hits = Physics.OverlapSphere(transform.position, 1f, 1 << 13);
            if (hits.Length == 0)
            {
                GameObject go = ObjectPoolManager.CreatePooled(bagPrefab, transform.position, Quaternion.identity);
                go.GetComponent<MoneyBag>().Init();
            }
            yield return pause;
        }
    }

    void OnDisable()
    {
        EventManager.RemoveListener("GameStarted", StartIt);
    }
}
