/*
 * Runs a scripted training level as one long coroutine. The StartTutorial event starts it, or
 * skips straight to GameStarted when ignoreTutorial is set. The coroutine waits on flags that
 * Update and the event handlers set: a tap or key press sets isTouched, a cleared wave of type-1
 * enemies clears isStep1, and the return of all stolen bags clears isStep2. Between waits it
 * spawns enemy waves, freezes and unfreezes the player, raises FreezGame and shows one instruction
 * text per step. It finishes by raising GameStarted and destroying itself, which also removes its
 * event listeners.
 */
using System.Collections;
using UnityEngine;

public class Tutorial2 : MonoBehaviour
{
	public bool ignoreTutorial;

	public PlayerController player;

	public PlayerWeaponController weapon;

	public ExtraWeaponsController playerWeapon;

	public GameObject Enemy;

	public GameObject[] places0;

	public GameObject[] places1;

	public GameObject[] places2;

	public float interval1;

	public GameObject Step0Text;

	public GameObject Step1Text;

	public GameObject Step2Text;

	public GameObject Step3Text;

	public GameObject Step3_1Text;

	public GameObject EndText;

	public GameObject StartGameText;

	public GameObject Bonus;

	public GameObject BonusPlace;

	private bool isTouched;

	private bool grenadeWasTaken;

	private bool isStep1;

	private bool isStep2;

	private int bagsStolen;

	public float startAfter = 2f;

	private void Awake()
	{
		EventManager.AddListener("StartTutorial", StartIt);
		EventManager.AddListener("BagReturned", DecBagAmount);
		EventManager.AddListener("BagStolen", IncBagAmount);
		EventManager.AddListener("ShowMessage", OnEvent);
	}

	private void StartIt()
	{
		if (ignoreTutorial)
		{
			StartGame();
			return;
		}
		Debug.Log("start main tutorial");
		StartCoroutine_Auto(Step1());
	}

	private IEnumerator Step1()
	{
		yield return new WaitForSeconds(startAfter);
		player.Freez(true);
		weapon.Freez(true);
		StartCoroutine_Auto(EmmitEnemies(places0, interval1, Base.instance.transform));
		// EmmitEnemies waits one interval after each spawn, so this wait lasts until the whole
		// wave is placed.
		yield return new WaitForSeconds(interval1 * places0.Length);
		Step0Text.SetActiveRecursively(true);
		isTouched = false;
		// Waits one frame at a time. Update sets isTouched on a new touch or on any key press.
		while (!isTouched)
		{
			yield return null;
		}
		player.Freez(false);
		weapon.Freez(false);
		yield return new WaitForSeconds(2f);
		Step0Text.SetActiveRecursively(false);
		isStep1 = true;
		while (isStep1)
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		EventManager.Invoke("FreezGame", false);
		Debug.Log("STEP 1");
		yield return new WaitForSeconds(1f);
		EventManager.Invoke("FreezGame", true);
		StartCoroutine_Auto(EmmitEnemies(places1, interval1, Base.instance.transform));
		yield return new WaitForSeconds(interval1 * places1.Length);
		EventManager.Invoke("FreezGame", false);
		player.Freez(true);
		weapon.Freez(true);
		// Reset so that only bags stolen from this point on end the wait below.
		bagsStolen = 0;
		while (bagsStolen == 0)
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		player.Freez(false);
		EventManager.Invoke("FreezGame", true);
		Step1Text.SetActiveRecursively(true);
		isTouched = false;
		while (!isTouched)
		{
			yield return null;
		}
		EventManager.Invoke("FreezGame", false);
		isStep1 = true;
		yield return new WaitForSeconds(2f);
		Step1Text.SetActiveRecursively(false);
		// Scheduled 3 seconds after the text hides. The CancelInvoke below drops it if the wave is
		// cleared before it fires.
		Invoke("StopEnemy", 3f);
		while (isStep1)
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		CancelInvoke();
		Debug.Log("STEP 2");
		EventManager.Invoke("FreezGame", true);
		Step2Text.SetActiveRecursively(true);
		isTouched = false;
		while (!isTouched)
		{
			yield return null;
		}
		EventManager.Invoke("FreezGame", false);
		yield return new WaitForSeconds(2f);
		Step2Text.SetActiveRecursively(false);
		// Update clears this once bagsStolen is back at zero, so every stolen bag must be
		// returned.
		isStep2 = true;
		while (isStep2)
		{
			yield return null;
		}
		Debug.Log("STEP 3");
		yield return new WaitForSeconds(1f);
		playerWeapon.isInfinityAmmo = true;
		EventManager.Invoke("FreezGame", true);
		// Places the bonus at height 0.5 under BonusPlace. The static wave below turns to face it.
		Vector3 place = new Vector3(BonusPlace.transform.position.x, 0.5f, BonusPlace.transform.position.z);
		GameObject bonus = ObjectPoolManager.CreatePooled(Bonus, place, Quaternion.identity);
		yield return new WaitForSeconds(0.5f);
		Step3Text.SetActiveRecursively(true);
		player.Freez(false);
		// OnEvent sets this when a ShowMessage event carries MessageType.Grenades.
		while (!grenadeWasTaken)
		{
			yield return null;
		}
		player.Freez(true);
		yield return new WaitForSeconds(0.5f);
		Step3Text.SetActiveRecursively(false);
		StartCoroutine_Auto(EmmitEnemies(places2, interval1, bonus.transform, isStatic: true));
		yield return new WaitForSeconds(interval1 * places2.Length);
		player.Freez(true);
		Step3_1Text.SetActiveRecursively(true);
		isTouched = false;
		while (!isTouched)
		{
			yield return null;
		}
		Step3_1Text.SetActiveRecursively(false);
		player.Freez(false);
		isStep1 = true;
		while (isStep1)
		{
			yield return null;
		}
		yield return new WaitForSeconds(3f);
		playerWeapon.isInfinityAmmo = false;
		EventManager.Invoke("FreezGame", false);
		playerWeapon.Reset();
		EndText.SetActiveRecursively(true);
		yield return new WaitForSeconds(3f);
		EndText.SetActiveRecursively(false);
		EventManager.Invoke("GameStarted");
		Debug.Log("T2 175");
		StartGameText.SetActiveRecursively(true);
		yield return new WaitForSeconds(3f);
		StartGameText.SetActiveRecursively(false);
		System.GC.Collect();
		Destroy(gameObject);
	}

	private void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				isTouched = true;
			}
		}
		if (Input.anyKeyDown)
		{
			isTouched = true;
		}
		// Counted every frame, so isStep1 clears in the first frame after the last type-1 enemy of
		// a wave is gone.
		int enemiesLeft = EnemiesManager.instance.HowMuchOfType(1);
		if (isStep1 && enemiesLeft == 0)
		{
			isStep1 = false;
			Debug.Log("excelent!");
		}
		if (isStep2 && bagsStolen == 0)
		{
			isStep2 = false;
			Debug.Log("excelent!");
		}
	}

	private void StopEnemy()
	{
		EventManager.Invoke("FreezGame", true);
		player.Freez(false);
		weapon.Freez(false);
	}

	private void IncBagAmount()
	{
		bagsStolen++;
		Debug.Log("a  bag was stolen " + bagsStolen);
	}

	private void DecBagAmount()
	{
		Debug.Log("a bag was returned");
		bagsStolen--;
	}

	private void OnEvent(object messageType)
	{
		if ((int)messageType == (int)MessageType.Grenades)
		{
			grenadeWasTaken = true;
		}
	}

	private IEnumerator EmmitEnemies(GameObject[] places, float interval, Transform lookAt, bool isStatic = false)
	{
		for (int i = 0; i < places.Length; i++)
		{
			// Keeps the prefab's own height and takes only x and z from the spawn place.
			Vector3 pos = new Vector3(places[i].transform.position.x, Enemy.transform.position.y, places[i].transform.position.z);
			GameObject go = Object.Instantiate(Enemy);
			EnemyForTutorial enemy = go.GetComponent<EnemyForTutorial>();
			enemy.isStatic = isStatic;
			enemy.Start();
			go.transform.rotation = Quaternion.identity;
			go.transform.position = pos;
			enemy.transform.LookAt(lookAt);
			enemy.Freez(true);
			// Registers each spawn as type 1, which is the type Update counts to decide when a
			// wave is cleared.
			EnemiesManager.instance.AddEnemy(1);
			yield return new WaitForSeconds(interval);
		}
	}

	public void StartGame()
	{
		EventManager.Invoke("GameStarted");
		Debug.Log("T2");
		Destroy(gameObject);
	}

	private void OnDestroy()
	{
		EventManager.RemoveListener("BagReturned", DecBagAmount);
		EventManager.RemoveListener("StartTutorial", StartIt);
		EventManager.RemoveListener("BagStolen", IncBagAmount);
		EventManager.RemoveListener("ShowMessage", OnEvent);
	}
}
