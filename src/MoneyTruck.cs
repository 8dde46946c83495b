/*
 * Destructible truck used only in Attack mode. Damage flashes it red and shrinks its health bar.
 * At zero health it hides the truck, shows the detached money prop, records the reward, fires
 * Attacked, marks the level done and stops the timer.
 */
using UnityEngine;

public class MoneyTruck : MonoBehaviour
{
    public static MoneyTruck instance;
    public HealthBar healthBar;
    public int health;
    public int hasMoneyBag;
    public GameObject truck, money;

    private int curentHealth;
    public bool destroyed;
    private Material mat;

    void Awake()
    {
        instance = this;
        if (Game.gameMode != GameMode.Attack)
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        curentHealth = health;
        mat = GetComponent<Renderer>().material;
        // The money prop is unparented, and its sphere colliders and their rigidbodies are
        // removed, so it stays in place as a plain visual.
        money.transform.parent = null;
		SphereCollider[] cols = money.GetComponentsInChildren<SphereCollider>();
		foreach(SphereCollider col in cols)
		{
			Destroy(col.GetComponent<Rigidbody>());
			Destroy(col);
		}
		money.SetActive(false);
    }

    public void MakeDamage(int damage)
    {
        // After destruction, further damage is ignored, so the reward and events fire only once.
        if (destroyed)
            return;
        mat.SetColor("_Color", Color.red);
        Invoke("ResetColor", 0.12f);
        curentHealth -= damage;
        healthBar.UpdateHealthShow((float)curentHealth / (float)health);
        if (curentHealth <= 0)
        {
            destroyed = true;
            RewardsController.moneyFromTruck = hasMoneyBag;
            EventManager.Invoke("Attacked");
            RewardsController.isTruckDestroyed = true;
            truck.SetActive(false);
            money.SetActive(true);
            Game.instance.levelIsDone = true;
            Timer.instance.StopTimer();
        }
    }

    protected void ResetColor()
    {
        mat.SetColor("_Color", Color.white);
    }
}
