/*
 * Keeps the level clock in whole seconds and shows it on the HUD. It counts down from the level's
 * configured seconds in most modes, counts up from 0:00 in Endless, and is switched off in
 * Survival. Awake registers for GameStarted and FreezGame, Start loads the duration, and the first
 * GameStarted starts a once-per-second InvokeRepeating tick. FreezGame true cancels the tick and
 * false resumes it from the kept min and sec. A countdown that reaches 0:00 ends the level through
 * flags on other singletons.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
	private float startTime;

	private float curentTime;

	private float starttimer;

	private bool m_pauseTime;

	private bool m_timeStarted;

	private float modeDuration = 180f;

	private int min;

	private float sec;

	public static bool isTimeFinished;

	public static Timer instance = null;

	private void Awake()
	{
		instance = this;
		if (Game.gameMode == GameMode.Survival)
		{
			enabled = false;
			HUDController.instance.HideTimer(true);
		}
		else
		{
			// Starts paused so that the first StartCountDown passes its guard. After that, the
			// flag stops a second InvokeRepeating from starting while the countdown runs.
			m_pauseTime = true;
			EventManager.AddListener("GameStarted", StartTimer);
			EventManager.AddListener("FreezGame", OnFreeze);
		}
	}

	private void Start()
	{
		isTimeFinished = false;
		modeDuration = 0f;
		if (Level.curentLevelNumber > 0 && Game.gameMode != GameMode.Endless)
		{
			// Level numbers index the per-mode table from 1. A level number of 0 or lower keeps a
			// duration of 0, and StartTimer answers that by disabling the component. For example,
			// 125 seconds gives min 2 and sec 5.
			modeDuration = GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber - 1].seconds;
		}
		min = (int)(modeDuration / 60f);
		sec = modeDuration - min * 60;
		if (Game.gameMode == GameMode.Endless)
		{
			// Set after min and sec are split, so Endless shows 0:00 while StartTimer still sees a
			// non-zero duration and starts counting up.
			modeDuration = -1f;
		}
		HUDController.instance.SetTime(min, (int)sec);
	}

	private void OnFreeze(object isFrozen)
	{
		if ((bool)isFrozen)
		{
			StopTimer();
		}
		else
		{
			StartTimer();
		}
	}

	private void StartTimer()
	{
		if (modeDuration == 0f)
		{
			enabled = false;
		}
		else
		{
			EventManager.RemoveListener("GameStarted", StartTimer);
			if (Game.gameMode == GameMode.Endless)
			{
				StartCountUp();
			}
			else
			{
				StartCountDown();
			}
		}
	}

	private void StartCountDown()
	{
		if (!m_pauseTime)
		{
			return;
		}
		HUDController.instance.timerText.gameObject.SetActiveRecursively(true);
		if (!m_timeStarted)
		{
			min = (int)(modeDuration / 60f);
			sec = modeDuration - min * 60;
		}
		m_timeStarted = true;
		InvokeRepeating("CountDown", 1f, 1f);
		m_pauseTime = false;
	}

	private void StartCountUp()
	{
		if (IsInvoking("CountUp")) return;
		HUDController.instance.timerText.gameObject.SetActiveRecursively(true);
		if (!m_timeStarted)
		{
			min = 0;
			sec = 0f;
		}
		m_timeStarted = true;
		InvokeRepeating("CountUp", 1f, 1f);
	}

	public void StopTimer()
	{
		StopAllCoroutines();
		CancelInvoke();
		m_pauseTime = true;
	}

	private void EndLevel()
	{
		isTimeFinished = true;
		if (Game.gameMode == GameMode.Attack)
		{
			MoneyTruck.instance.destroyed = true;
		}
		Game.instance.levelIsDone = true;
	}

	private void CountUp()
	{
		sec += 1f;
		// At 0:59 the next tick makes sec 60, which rolls over to 1:00.
		if (sec > 59f)
		{
			min++;
			sec = 0f;
		}
		HUDController.instance.SetTime(min, (int)sec);
	}

	private void CountDown()
	{
		if (m_pauseTime)
		{
			return;
		}
		sec -= 1f;
		// Borrows a minute when sec drops below zero, so 2:00 becomes 1:59.
		if (sec < 0f)
		{
			min--;
			sec = 59f;
		}
		if (min < 0)
		{
			return;
		}
		if (min == 0)
		{
			if (sec == 30f)
			{
				StartCoroutine_Auto(HUDController.instance.PulseTimer(1f));
				HUDController.instance.timerText.material.color = Color.yellow;
				HUDController.instance.clock.color = Color.yellow;
			}
			if (sec == 15f)
			{
				HUDController.instance.timerText.material.color = Color.red;
				HUDController.instance.clock.color = Color.red;
			}
			// Stops the pulse started at 30 seconds before starting the faster one.
			if (sec == 5f)
			{
				StopAllCoroutines();
				HUDController.instance.timerText.material.color = Color.red;
				HUDController.instance.clock.color = Color.red;
				StartCoroutine_Auto(HUDController.instance.PulseTimer(0.5f));
			}
			if (sec == 0f)
			{
				StopAllCoroutines();
				CancelInvoke();
				HUDController.instance.SetTime(min, (int)sec);
				EndLevel();
				return;
			}
		}
		HUDController.instance.SetTime(min, (int)sec);
	}

	private void OnDestroy()
	{
		EventManager.RemoveListener("GameStarted", StartTimer);
	}
}
