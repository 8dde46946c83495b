/*
 * Static scene navigation. Start loads the splash scene; each helper enables Darkness when one
 * exists, most record the current scene in lastscene, and then load their target, so
 * PreviouseLevel can return to it. StartNewGame stores the chosen scene in curentScene and
 * Game.SelectedLevelName, which ReplayScene reuses, and loads the LoadingGame scene.
 */
using System;
using UnityEngine;

public sealed class GameManager : MonoBehaviour
{
	public static string userName = null;
	public static int lastscores;

	public static int scores { get; set; }
	public static string curentScene = null;
	public static bool isPlaying = false;
	private static string lastscene = null;
    /// <summary>
    /// Set by StartTutorial and cleared by Start and SelectLevel; Game.showVipBuy skips the popup
    /// while it is set.
    /// </summary>
    public static bool m_isGuideScene = false;
	void Start () 
	{
        m_isGuideScene = false;
		Application.LoadLevel ("SplashScreen");
	}

	public static void MainMenu()
	{
		if (Darkness.instance)
			Darkness.instance.enabled = true;
		lastscene = Application.loadedLevelName;
		GoogleAnalytics.LogScreen("MainMenu");
		Application.LoadLevel ("MainMenu");
	}

	public static void AboutScreen()
	{
		if (Darkness.instance)
			Darkness.instance.enabled = true;
		lastscene = Application.loadedLevelName;
		Application.LoadLevel ("About");
	}

	public static void SelectLevel()
	{
        m_isGuideScene = false;
		if (Darkness.instance)
            Darkness.instance.enabled = true;
		lastscene = Application.loadedLevelName;
		Application.LoadLevel ("Selectlevel");
	}

	public static void Shop()
	{
		if (Darkness.instance)
			Darkness.instance.enabled = true;
		lastscene = Application.loadedLevelName;
			GoogleAnalytics.LogScreen("Shop");
		Application.LoadLevel ("Shop");
	}

	public static void InAPScreen()
	{
		if (Darkness.instance)
			Darkness.instance.enabled = true;
		lastscene = Application.loadedLevelName;
		GoogleAnalytics.LogScreen("GetMore Screen");
		Application.LoadLevel ("GetMore");
	}

	public static void Levelling()
	{
		if (Darkness.instance)
			Darkness.instance.enabled = true;
		lastscene = Application.loadedLevelName;
		Application.LoadLevel ("Levelling");
	}

	public static void Customize()
	{
		if (Darkness.instance)
			Darkness.instance.enabled = true;
		lastscene = Application.loadedLevelName;
		Application.LoadLevel ("Customize");
	}

	public static void StartTutorial()
	{
        m_isGuideScene = true;
        PurchaseAndroid.getInstance().sendUMEvent(15);
        StartNewGame("Tutorial");
	}

	/// <summary>
	/// lastscene is null until one of the recording helpers has run; StartNewGame and GameOver do
	/// not record it.
	/// </summary>
	public static void PreviouseLevel()
	{
		if (Darkness.instance)
			Darkness.instance.enabled = true;
		Application.LoadLevel (lastscene);
	}

    public static void ReplayScene()
    {
        GoogleAnalytics.LogScreen("Replay " + curentScene);
        StartNewGame(curentScene);
    }

	/// <summary>
	/// Every scene but Tutorial costs a life through LifeTimeController. The previous score is kept
	/// in lastscores before scores is reset to 0.
	/// </summary>
	public static void StartNewGame (string sceneName) {
        if (Darkness.instance)
            Darkness.instance.enabled = true;
        if ("Tutorial" != sceneName)
        {
            LifeTimeController.ReduceLive();
        }
        lastscores = GameManager.scores;
		GameManager.scores = 0;
        GameManager.curentScene = sceneName;
        Game.SelectedLevelName = sceneName;
        Application.LoadLevel("LoadingGame");
	}

	public static void GameOver()
	{
		if (Darkness.instance)
			Darkness.instance.enabled = true;
		Application.LoadLevel("GameOver");
	}

	public static void ResumeGame()
	{
	}
}
