/*
 * Full-screen pause overlay drawn with immediate-mode GUI, shown only while a "Pause" event
 * reports true. Start picks localized button textures, then lays out text and button rectangles
 * scaled from a 960x640 reference. Each OnGUI pass draws a darkening texture and three buttons.
 * Quit and replay may first ask for confirmation through PopUpController, and both end by fading
 * the scene out through the Darkness singleton. Both paths clear Game.allowPause, so once either
 * proceeds, later quit or replay calls return early.
 */
using UnityEngine;
using System.Collections;

public sealed class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Last-awoken instance, assigned in Awake.
    /// </summary>
    public static PauseMenu instance;
    /// <summary>
    /// Button rectangle paired with a flag that TapZoomIn uses so two zoom animations never run on
    /// the same rect.
    /// </summary>
    public class MyRect
    {
        public Rect rect;
        public bool isZooming;
    }

    public Texture darknessTexture;
    public Texture quit;
    public Texture replay;
    public Texture resume;

    /// <summary>
    /// Inspector value; Start overwrites x and rescales y, so y is read as a position on a 960-unit
    /// scale.
    /// </summary>
    public Vector2 pos;

    public string[] tasks;

    public GameObject hud;
    public Camera guiCamera;

    public Font font;
    public Font fontRetina;

    public int levelNumber;

    Rect levelRect;
    Rect task1Rect;
    Rect task2Rect;
    Rect task3Rect;

    Rect levelRectShadow;
    Rect task1RectShadow;
    Rect task2RectShadow;
    Rect task3RectShadow;

    MyRect quitButton;
    MyRect replayButton;
    MyRect resumeButton;

    Darkness darkness;

    Vector2 resolution;
    Vector2 percent;

    GUIText[] texts;
    GUITexture[] textures;
    public Texture quitjp;
    public Texture quitko;
    public Texture quittw;
    public Texture quitru;

    public Texture replayjp;
    public Texture replayko;
    public Texture replaytw;
    public Texture replayru;

    public Texture resumejp;
    public Texture resumeko;
    public Texture resumetw;
    public Texture resumeru;
    void Awake()
    {

        instance = this;
        // Registered in Awake so the pause event still reaches this component after Start disables
        // it.
        EventManager.AddListener("Pause", Pause);
        useGUILayout = false;
    }


    // Use this for initialization
    void Start()
    {
        // The checks are independent, so if several language flags are set the last matching block
        // wins; with none set the default textures stay.
        if (Localizer.Instance.isjp)
        {
            quit = quitjp;
            replay = replayjp;
            resume = resumejp;
        }
        if (Localizer.Instance.isko)
        {
            quit = quitko;
            replay = replayko;
            resume = resumeko;
        }
        if (Localizer.Instance.istw)
        {
            quit = quittw;
            replay = replaytw;
            resume = resumetw;
        }
        if (Localizer.Instance.isrus)
        {
            quit = quitru;
            replay = replayru;
            resume = resumeru;
        }

        useGUILayout = false;
        resolution = new Vector2(Screen.width, Screen.height);
        // E.g. a 1920x1280 screen gives (2, 2), doubling each button texture's drawn size.
        percent

            = new Vector2(resolution.x / 960f, resolution.y / 640f); // 960*640 is a prepared resolution

        pos.x = resolution.x * 0.0625f; // default x pos
        // E.g. pos.y = 480 on a 640-pixel-high screen gives 320.
        pos.y = resolution.y * pos.y/960; // default y pos

        // Title row; the three task rows are copies stepped down by offset, so changing this moves
        // all four.
        levelRect = new Rect(0f, resolution.y * 10f / 320f, resolution.x, resolution.y * 40f / 480);
        float offset = resolution.y * 50f / 480;
        task1Rect = levelRect;
        task1Rect.y += offset;
        task2Rect = task1Rect;
        task2Rect.y += offset;
        task3Rect = task2Rect;
        task3Rect.y += offset;

        // Shadow rows sit 2 pixels to the right in a taller rect, so their centered text lands
        // slightly lower; PrintTasks draws them first in black under the white text.
        levelRectShadow = new Rect(2f, resolution.y * 10f / 320f, resolution.x, resolution.y * 46f / 480);
        task1RectShadow = levelRectShadow;
        task1RectShadow.y += offset;
        task2RectShadow = task1RectShadow;
        task2RectShadow.y += offset;
        task3RectShadow = task2RectShadow;
        task3RectShadow.y += offset;

        // Button sizes come from texture size times percent, so they depend on the localized
        // textures chosen above.
        quitButton = new MyRect
        {
            rect = new Rect(pos.x, pos.y, quit.width * percent.x, quit.height * percent.y)
        };
        replayButton = new MyRect
        {
            rect = new Rect(pos.x + resolution.x * 0.3125f, pos.y, replay.width * percent.x, replay.height * percent.y)
        };
        resumeButton = new MyRect
        {
            rect = new Rect(pos.x + resolution.x * 0.62f, pos.y, resume.width * percent.x, resume.height * percent.y)
        };
        darkness = Darkness.instance;
		// Starts hidden; only Pause(true) re-enables it, which is what lets OnGUI run.
		enabled = false;

        texts = gameObject.GetComponentsInChildren<GUIText>();
        textures = gameObject.GetComponentsInChildren<GUITexture>();
    }

    void OnGUI()
    {
        // Skips all drawing, the darkness included, while m_vipShow is set.
        if (Game.instance.m_vipShow) return;
		// Two or more touches count as a pinch and suppress every button below.
		var isPinching = Input.touchCount > 1;
        GUI.DrawTexture(new Rect(0f, 0, resolution.x, resolution.y), darknessTexture);

        

        // The dim background is still drawn, but the buttons are withheld while a confirmation
        // popup or the lives window is open, so they cannot be pressed through it.
        if (PopUpController.isActive || LivesEndWindow.isActive) return;

        // Quit and replay also wait for darkness.isFaded; resume does not.
        if (MainMenu.Button(quitButton.rect, quit, true) && darkness.isFaded && !isPinching)
        {
			MusicPlay.getInstance().setAudioSourceVol("PauseMenu",0,1);
            // Confirmation is asked only when the player has not died and the scene is not the
            // tutorial; otherwise the action runs at once. The no callback is null, so declining
            // just closes the popup.
            if ( !Game.playerWasDead && Application.loadedLevelName!="Tutorial")
                PopUpController.Show(Localizer.Instance.YES(), Localizer.Instance.NO(), Localizer.Instance.OnQuitLevel(), OnQUit, null);
            else OnQUit();
        }
        if (MainMenu.Button(replayButton.rect, replay, true) && darkness.isFaded && !isPinching)
        {
			MusicPlay.getInstance().setAudioSourceVol("PauseMenu",0,1);
            if ( !Game.playerWasDead && Application.loadedLevelName != "Tutorial")
                PopUpController.Show(Localizer.Instance.YES(), Localizer.Instance.NO(), Localizer.Instance.OnRestartLevel(), OnReplay, null);
            else OnReplay();
        }
        if (MainMenu.Button(resumeButton.rect, resume, true) && !isPinching)
		{
			MusicPlay.getInstance().setAudioSourceVol("PauseMenu",0,1);
			// This component's own enabled state changes only through the Pause handler below.
			Game.instance.PauseGame();
		}
    }

   

    /// <summary>
    /// Restarts the current scene if LifeTimeController allows play; otherwise records the time and
    /// takes the quit path instead.
    /// </summary>
    void OnReplay()
    {
		// A repeated press, or a popup callback arriving after the other action ran, returns here.
		if (!Game.allowPause)
			return;
        if (LifeTimeController.IsAllowToPlay(false))
        {
            Time.timeScale = 1;
            Game.allowPause = false;
            // The "Quit" event is raised for replays too, before the fade starts.
            EventManager.Invoke("Quit");
            darkness.FadeOut(GameManager.ReplayScene, 0f);
        }
        else
        {
            LifeTimeController.FixTime();
            OnQUit();
        }
    }

    /// <summary>
    /// Leaves the level: clears the playing flags in memory and in EncryptedPlayerPrefs, resets the
    /// time scale, raises Quit and FreezGame, records the life timer, then fades to level select.
    /// </summary>
    void OnQUit()
    {
		if (!Game.allowPause)
			return;
		GameManager.isPlaying = false;
		EncryptedPlayerPrefs.SetInt("IsPlaying", 0);
        EventManager.Invoke("Quit");
        Game.allowPause = false;
        Time.timeScale = 1;
        EventManager.Invoke("FreezGame", true);
        EncryptedPlayerPrefs.SetInt("TheGameWasInited", 1);
        LifeTimeController.FixTime();
        darkness.FadeOut(GameManager.SelectLevel, 0f);
    }

    


    /// <summary>
    /// Draws the level title and three task lines, each twice for the shadow; tasks must hold at
    /// least three entries or indexing throws.
    /// </summary>
    void PrintTasks()
    {
        var oldFont = GUI.skin.font;
        // Screens wider than 500 pixels use the retina font.
        GUI.skin.font = resolution.x > 500 ? fontRetina : font;
        GUIStyle style = GUI.skin.GetStyle("Label");
        // This edits the shared skin's Label style, so the centered alignment persists after
        // return; only the font is restored.
        style.alignment = TextAnchor.MiddleCenter;

        GUI.contentColor = Color.black;
        GUI.Label(levelRectShadow, "Level " + levelNumber);
        GUI.Label(task1RectShadow, "1. " + tasks[0]);
        GUI.Label(task2RectShadow, "2. " + tasks[1]);
        GUI.Label(task3RectShadow, "3. " + tasks[2]);

        GUI.contentColor = Color.white;
        GUI.Label(levelRect, "Level " + levelNumber);
        GUI.Label(task1Rect, "1. " + tasks[0]);
        GUI.Label(task2Rect, "2. " + tasks[1]);
        GUI.Label(task3Rect, "3. " + tasks[2]);

        GUI.skin.font = oldFont;
    }

    /// <summary>
    /// Handler for the Pause event; the payload must be a boxed bool. The GUI camera is off while
    /// the menu shows and back on when it hides.
    /// </summary>
    void Pause(object isPause)
    {
        enabled = (bool)isPause;
        guiCamera.enabled = !enabled;
    }

    /// <summary>
    /// Tap effect: the rect starts enlarged by length in width and height and shrinks back toward
    /// its start size over about a quarter second, staying centred. E.g. length 20 on a 100x50 rect
    /// first gives 120x70 moved 10 left and 10 up. Returns at once if a zoom is already running on
    /// that rect.
    /// </summary>
    public static IEnumerator TapZoomIn(MyRect curentRect, float length=20)
    {
        if (curentRect.isZooming) yield break;
        curentRect.isZooming = true;
        var startRect = curentRect.rect;
        for (float val = 0; val <= 1; val += Time.deltaTime * 4)
        {
            curentRect.rect.width = startRect.width + Mathf.Lerp(length, 0, val);
            curentRect.rect.height = startRect.height + Mathf.Lerp(length, 0, val);
            curentRect.rect.x = startRect.x - (curentRect.rect.width - startRect.width) * 0.5f;
            curentRect.rect.y = startRect.y - (curentRect.rect.height - startRect.height) * 0.5f;
            yield return null;
        }
        curentRect.isZooming = false;
    }

    void OnDestroy()
    {
        // Unregisters so EventManager stops calling into a destroyed menu.
        EventManager.RemoveListener("Pause", Pause);
    }
}
