/*
 * The wave banner of the Survival and Endless levels. EnemyEmmiter runs ShowWaveInfo on each new
 * wave: it shows the mode's task text with the wave number, then hides it after showTime seconds
 * unless a later wave's banner has replaced it meanwhile.
 */
using UnityEngine;
using System.Collections;

public class Introduction : MonoBehaviour
{
	public static Introduction instance;

	public GUIText waveText;
	public float showTime = 3f;

	private int shownWave;

	void Awake()
	{
		instance = this;
	}

	public IEnumerator ShowWaveInfo(int wave, int total)
	{
		shownWave = wave;
		if (Game.gameMode == GameMode.Endless)
			waveText.text = Localizer.Instance.EndlessTask();
		else
			waveText.text = Localizer.Instance.SuvivalTask();
		waveText.enabled = true;

		yield return new WaitForSeconds(showTime);

		if (shownWave == wave)
			waveText.enabled = false;
	}
}
