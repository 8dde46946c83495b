/*
 * A destructible crate that holds a bonus. Each damage call subtracts from its health, and at zero
 * or below it breaks exactly once. Breaking spawns a broken-box prefab and the chosen bonus from
 * the pool at the crate's x and z. It then fades the crate out and returns it to the pool. With
 * isBroken set, the object only fades out quickly and releases itself.
 */
using UnityEngine;

public class BonusBox : GetDamage {
    public GameObject brokenBoxPrefab;
    public GameObject c4prefab;
    public GameObject bonus;
    public Transform shadow;
    public MeshRenderer render;
    public GameObject[] bonuses;
    public int health;
    public bool isBroken;
    Material _mat;

    int curentHealth;
    bool destroyed;
    void Start () {
        // In Attack mode the assigned C4 prefab always replaces any preset bonus.
        if (c4prefab != null && Game.gameMode == GameMode.Attack)
            bonus = c4prefab;
        curentHealth = health;
        _mat = render.material;
        destroyed = false;
        // The broken variant never gets its collider enabled, so it cannot be damaged while it
        // fades.
        if (isBroken)
        {
            _mat.renderQueue = -10;
            StartCoroutine_Auto(Mathfx.FadeOut(_mat, gameObject, 0.25f, new EventHandler(DestroyIt)));
        }
        else
            this.GetComponent<Collider>().enabled = true;
       
    }

    void OnParticleCollision(GameObject other)
    {
        // Each particle hit deals 30 damage; with health 100 the crate survives three hits (10
        // left) and breaks on the fourth.
        Damage(new BulletParams(){damage = 30, from=-other.transform.forward});
    }

    public override void Damage(BulletParams param)
    {
        // Guards against further hits arriving during the 2.5 second fade, which would otherwise
        // spawn a second bonus.
        if (destroyed) return;

        curentHealth -= param.damage;
        if (curentHealth <=0)
        {
            MusicPlay.getInstance().setAudioSourceVol("BoxCrash", 0, 1);
            destroyed = true;
            Destroy();
        }

    }

    public void Destroy() {
        this.GetComponent<Collider>().enabled = false;
        // Spawned objects keep their own prefab height and take only the crate's x and z.
        ObjectPoolManager.CreatePooled(brokenBoxPrefab, new Vector3(transform.position.x, brokenBoxPrefab.transform.position.y, transform.position.z), Quaternion.Euler(270, 0, 0));
        // The random pick happens only when nothing was assigned beforehand by BonusManager or by
        // the C4 choice in Start.
        if (bonus == null)
        {
            int i = UnityEngine.Random.Range(0, bonuses.Length);
            bonus = bonuses[i];
        }
        ObjectPoolManager.CreatePooled(bonus, new Vector3(transform.position.x, bonus.transform.position.y, transform.position.z), Quaternion.Euler(270, 0, 0));
        shadow.gameObject.active = false;
        StartCoroutine_Auto(Mathfx.FadeOut(_mat, gameObject, 2.5f, new EventHandler(DestroyIt)));
    }

    void DestroyIt() {
        ObjectPoolManager.DestroyPooled(gameObject);
    }

    void OnDisable()
    {
        StopAllCoroutines(); // Прерываем все корутины
    }

}
