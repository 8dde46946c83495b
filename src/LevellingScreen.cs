/*
 * Runs a stat-levelling screen. It scales GUI textures to the screen, shows four stored stats as
 * rows of five bars, lets the player spend or refund points with plus and minus buttons, and
 * animates the experience bar from its value before the latest gain up to the current total. Start
 * lays out the textures and works out how many points are free from the stored level and spent
 * stats. It then starts FillTheBar, which raises the level and grants a point each time the bar
 * fills. Every stat change is saved at once through Apply, and Update sends new touches to the
 * buttons and Escape to the level map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stat row: the stored stat it shows, the parent object whose children cube1 to cube5 become
/// its bars, and its plus and minus buttons.
/// </summary>
[System.Serializable]
public class Stat
{
    public StatType type;
    public GameObject barParent;
    /// <summary>
    /// Start fills this array from the barParent's cube children, so it is not set in the
    /// inspector.
    /// </summary>
    [HideInInspector]
    public GUITexture[] bars;
    public GUITexture plus;
    public GUITexture minus;
}

public class LevellingScreen : BaseWithBottomBarGUI
{
    public int levelRate = 0;
    public GUITexture chel;
    public Stat[] stats;
    public GUITexture applyButton;
    public GUITexture expBar;
    public GUITexture expBarBack;
    public GUITexture expBarBackMask;
    public GUITexture levelUp;
    public GUITexture back1;
    public GUITexture back2;
    public GUITexture statstexture;
    public GUITexture toinapp;
    public GUITexture xpfill;
    public GUITexture bar;
    public Text m_tipText;
    public SysFontText totalExp;
    public SysFontText levelNum;
    public SysFontText totalBars;
    public SysFontText moneyText;
    public GameObject[] lines;
    public Font bigFont;
    public Font minibigFont;
    public Font phatp_24;
    public Texture emptybar;
    public Texture fullbar;
    public Material bigtextmatBlue;
    public AudioSource levelingSound;

    private float expBarWidth;
    private Vector2 resolution;
    private Vector2 percent;
    private Darkness darkness;
    private int quoteNumber = 0;
    private Rect levelRect;

    /// <summary>
    /// Unspent stat points; AddToStat spends or refunds them, and Apply and FillTheBar save them as
    /// playerExpPoints.
    /// </summary>
    private int hasBars = 0;
    private int power = 0;
    private int speed = 0;
    private int health = 0;
    private int level = 0;
    /// <summary>
    /// These are static because the static AdjustResolution reads them.
    /// </summary>
    private static float _percent;

    private static float _percentHorizontal;

    private static float _percentVertical;
    private float defxpfillsize;
    /// <summary>
    /// Bars filled since the last Apply, kept so that Apply can restyle them.
    /// </summary>
    private List<GUITexture> addedBars;
    /// <summary>
    /// Pending changes for power, speed, health and damage; Apply adds them to the stored values
    /// and then zeroes them.
    /// </summary>
    private int pp = 0;
    private int sp = 0;
    private int hp = 0;
    private int up = 0;

    void Start()
    {
        MusicPlay.getInstance().setAudioSourceVol("Main Camera", 1, 0);
        // Scale factors relative to a 480x320 screen; AdjustResolution uses only the vertical one.
        _percent = (float)Screen.width / 480;
        _percentHorizontal = (float)Screen.width / 480;
        _percentVertical = (float)Screen.height / 320;
        OnTouched();
        Game.gotExp = EncryptedPlayerPrefs.GetInt("playerGotExp", 0);

        GUITexture[] objs = (UnityEngine.GUITexture[])FindObjectsOfTypeAll(typeof(UnityEngine.GUITexture));

        foreach (GUITexture obj in objs)
        {
            // Each GUITexture found is scaled before the Calc methods below set the layout of the
            // main panels.
            AdjustResolution(obj);
        }

        // CalcLevelXpBarRect reads back1's size, which CalcStatsFormRect sets, so these calls must
        // stay in this order.
        CalcBackgroundRect();
        CalcStatusFormRect();
        CalcStatsFormRect();
        CalcLevelXpBarRect();
        CalcBottomMenuRect();
        CalcBottomMenuFogs();

        // These checks run in sequence, so a later matching language replaces a texture chosen
        // earlier.
        if (Localizer.Instance.isjp)
        {
            statusForm.texture = status_jp;
        }

        if (Localizer.Instance.isko)
        {
            statusForm.texture = status_ko;
        }

        if (Localizer.Instance.istw)
        {
            statusForm.texture = status_tw;
        }

        if (Localizer.Instance.isrus)
        {
            statusForm.texture = status_ru;
            statstexture.texture = statsTexture_ru;
        }

        int statPoints = 0;
        int spentPoints = 0;

        foreach (var s in stats)
        {
            switch (s.type)
            {
                case StatType.Power: statPoints = EncryptedPlayerPrefs.GetInt("playerPower"); break;
                case StatType.Health: statPoints = EncryptedPlayerPrefs.GetInt("playerHealth"); break;
                case StatType.Speed: statPoints = EncryptedPlayerPrefs.GetInt("playerSpeed"); break;
                case StatType.Uron: statPoints = EncryptedPlayerPrefs.GetInt("playerUron"); break;
            }

            spentPoints += statPoints;

            // Each stat shows exactly five bars; those at or below the stored value use the full
            // texture.
            s.bars = new GUITexture[5];

            for (int i = 1; i <= s.bars.Length; i++)
            {
                // Each bar must exist at the path "<barParent name>/cubeN"; Find returns null
                // otherwise, and GetComponent then fails.
                s.bars[i - 1] = GameObject.Find(s.barParent.name + "/cube" + i).GetComponent<GUITexture>();
                s.bars[i - 1].texture = (i <= statPoints) ? fullbar : emptybar;
                s.bars[i - 1].color = Color.grey;
            }
        }

        int levelLocal = EncryptedPlayerPrefs.GetInt("playerLevel", 1);

        // Free points equal one per level above 1 minus those already spent; for example, level 4
        // with 2 spent leaves 1.
        EncryptedPlayerPrefs.SetInt("playerExpPoints", levelLocal - spentPoints - 1);

        UpdateMoney();

        addedBars = new List<GUITexture>();
        pp = 0;
        sp = 0;
        hp = 0;
        up = 0;

        // Taken after layout, so SetExpBar scales against the laid-out full width.
        expBarWidth = expBar.pixelInset.width;
        resolution = new Vector2(Screen.width, Screen.height);
        percent = new Vector2(resolution.x / 960, resolution.y / 640);

        // Stats reads the playerExpPoints value written just above.
        Stats();

        darkness = Darkness.instance;
        if (darkness != null)
        {
            Darkness.instance.FadeIn();
        }
        useGUILayout = false;

        //fix for 1024
        if (Screen.height == 768)
        {
            // On 768-high screens the panels are made taller and the in-app button is moved up
            // slightly.
            back1.pixelInset = new Rect(back1.pixelInset.x, back1.pixelInset.y, back1.pixelInset.width, back1.pixelInset.height + 28);
            back2.pixelInset = new Rect(back2.pixelInset.x, back2.pixelInset.y, back2.pixelInset.width, back2.pixelInset.height + 6);
            statstexture.pixelInset = new Rect(statstexture.pixelInset.x, statstexture.pixelInset.y, statstexture.pixelInset.width, statstexture.pixelInset.height + 28);
            toinapp.transform.Translate(new Vector2(0, 0.017f));
        }

        // Full width of the fill bar, measured after the 768 adjustment; SetFillBar scales against
        // it.
        defxpfillsize = xpfill.pixelInset.width;
        int gotexp = EncryptedPlayerPrefs.GetInt("playerGotExp", 0);
        levelLocal = EncryptedPlayerPrefs.GetInt("playerLevel", 1);
        // Experience before the latest gain, which is where the fill animation starts.
        int wasexp = EncryptedPlayerPrefs.GetInt("playerExp", 0) - gotexp;

        // A level equal to the table's length is the maximum level; otherwise the table entry for
        // the current level is the experience needed to level up.
        if (levelLocal != GameCalculator.level.Length)
        {
            int needExp = GameCalculator.level[levelLocal];
            float perc = (float)wasexp / (float)needExp;
            SetFillBar(perc, xpfill, defxpfillsize);
        }

        StartCoroutine(FillTheBar());
    }

    /// <summary>
    /// All four values use the vertical factor, so textures keep their aspect ratio; on a 640-high
    /// screen each value doubles.
    /// </summary>
    static void AdjustResolution(GUITexture obj)
    {
        obj.pixelInset = new Rect(obj.pixelInset.x * _percentVertical,
            obj.pixelInset.y * _percentVertical,
            obj.pixelInset.width * _percentVertical,
            obj.pixelInset.height * _percentVertical);
    }

    /// <summary>
    /// Fraction is clamped to 0..1, so an overshoot shows a full bar and a negative value shows an
    /// empty one.
    /// </summary>
    public void SetFillBar(float perc, GUITexture bar, float defsize)
    {
        perc = Mathf.Clamp01(perc);
        bar.pixelInset = new Rect(bar.pixelInset.x, bar.pixelInset.y, defsize * perc, bar.pixelInset.height);
    }

    void Update()
    {
        Vector2 pos = Vector2.zero;
        int count = Input.touchCount;
        for (int i = 0; i < count; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                pos = touch.position;
                // Setting toched makes FillTheBar stop yielding, so any touch finishes the bar
                // animation within that frame.
                toched = true;
                CheckButtons(pos);
            }
        }

        UpdateMoney();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            darkness.FadeOut(GameManager.SelectLevel);
        }
    }

    /// <summary>
    /// Every button check runs against the same touch position, but CheckButtonTouch accepts only
    /// one button per 0.3-second debounce.
    /// </summary>
    private void CheckButtons(Vector2 pos)
    {
        if (CheckButtonTouch(shopButton, pos))
        {
            darkness.FadeOut(GameManager.Shop, 0);
        }

        if (CheckButtonTouch(mapButton, pos))
        {
            darkness.FadeOut(GameManager.SelectLevel, 0);
        }

        if (CheckButtonTouch(veshalka, pos))
        {
            darkness.FadeOut(GameManager.Customize, 0);
        }

        // The in-app button bypasses the debounce and returns, so no stat button is checked for
        // this touch.
        if (toinapp.HitTest(pos))
        {
            GetMoreScreen.m_showMoneyTip = false;
            darkness.FadeOut(GameManager.InAPScreen, 0);
            return;
        }

        foreach (var s in stats)
        {
            if (CheckButtonTouch(s.plus, pos))
            {
                AddToStat(s, 1);
            }

            if (CheckButtonTouch(s.minus, pos))
            {
                AddToStat(s, -1);
            }
        }
    }

    /// <summary>
    /// Commits pending changes at once: the pending values are added to the stored stats, then
    /// zeroed, and the remaining free points are saved.
    /// </summary>
    private void Apply()
    {
        foreach (var t in addedBars)
        {
            t.color = Color.gray;
            t.texture = fullbar;
        }

        int p = EncryptedPlayerPrefs.GetInt("playerPower");
        p += pp;
        EncryptedPlayerPrefs.SetInt("playerPower", p);

        p = EncryptedPlayerPrefs.GetInt("playerHealth");
        p += hp;
        EncryptedPlayerPrefs.SetInt("playerHealth", p);

        p = EncryptedPlayerPrefs.GetInt("playerSpeed");
        p += sp;
        EncryptedPlayerPrefs.SetInt("playerSpeed", p);

        p = EncryptedPlayerPrefs.GetInt("playerUron");
        p += up;
        EncryptedPlayerPrefs.SetInt("playerUron", p);

        pp = sp = hp = up = 0;

        EncryptedPlayerPrefs.SetInt("playerExpPoints", hasBars);
        addedBars.Clear();
        UpdateStats();
    }

    /// <summary>
    /// got is the stored value and perm the pending change, so got + perm is the shown bar count
    /// and also the index of the next empty bar.
    /// </summary>
    private void AddToStat(Stat stat, int point)
    {
        int got = 0;
        int perm = 0;

        switch (stat.type)
        {
            case StatType.Power: got = EncryptedPlayerPrefs.GetInt("playerPower"); perm = pp; break;
            case StatType.Health: got = EncryptedPlayerPrefs.GetInt("playerHealth"); perm = hp; break;
            case StatType.Speed: got = EncryptedPlayerPrefs.GetInt("playerSpeed"); perm = sp; break;
            case StatType.Uron: got = EncryptedPlayerPrefs.GetInt("playerUron"); perm = up; break;
        }

        GUITexture curBar;
        bool added = false;
        bool changed = false;

        // Refund: with got 2 and perm 0, perm becomes -1 and bars[1], the last full bar, is
        // emptied and a point is returned. Because Apply commits each change, this can reduce
        // stats saved earlier, down to 0.
        if (point < 0 && (got + perm) > 0)
        {
            hasBars -= point;

            perm += point;

            curBar = stat.bars[got + perm];
            curBar.texture = emptybar;
            changed = true;
            curBar.color = Color.grey;
            addedBars.Remove(curBar);
        }
        else if (hasBars > 0 && point > 0 && ((got + perm) < 5))
        {
            // Spending: needs a free point and fewer than five bars; with got 2 and perm 0,
            // bars[2] is filled and perm becomes 1.
            hasBars -= point;

            added = true;
            changed = true;

            curBar = stat.bars[got + perm];
            curBar.texture = fullbar;

            addedBars.Add(curBar);
            perm += point;
        } 

        switch (stat.type)
        {
            case StatType.Power: pp = perm; break;
            case StatType.Health: hp = perm; break;
            case StatType.Speed: sp = perm; break;
            case StatType.Uron: up = perm; break;
        }

        // Neither branch ran, so the step was blocked; a tip for that direction is shown and
        // hidden one second later by disShowText.
        if (added == false && changed == false)
        {
            if (point > 0)
            {
                m_tipText.text = "已到最大值";
                m_tipText.gameObject.SetActive(true);
            }
            else
            {
                m_tipText.text = "已到最小值";
                m_tipText.gameObject.SetActive(true);
            }
            Invoke("disShowText", 1.0f);
        }

        // Each plus or minus press is saved right away instead of waiting for the apply button.
        Apply();
    }

    public void disShowText()
    {
        m_tipText.gameObject.SetActive(false);
    }

    /// <summary>
    /// backButtonDown blocks every button until OnTouched runs 0.3 seconds later, and only the
    /// first button hit sets it and returns true.
    /// </summary>
    private bool CheckButtonTouch(GUITexture button, Vector3 touchPos)
    {
        if (!backButtonDown && button.HitTest(touchPos))
        {
            backButtonDown = true;
            Invoke("OnTouched", 0.3f);
            StartCoroutine(MainMenu.TapZoomIN(button, 30));
            return true;
        }
        return false;
    }

    bool backButtonDown = false;
    bool toched = false;
    bool filling = false;
    bool waslevelup = false;
    int totalPlayerExp = 0;
    int needExp = 0;

    void OnTouched()
    {
        backButtonDown = false;
        MainMenu.hudTouched = false;
    }

    /// <summary>
    /// Animates experience from the pre-gain value to the stored total. Each time the bar fills, it
    /// raises the level, grants a point and saves the progress.
    /// </summary>
    IEnumerator FillTheBar()
    {
        filling = true;

        hasBars = EncryptedPlayerPrefs.GetInt("playerExpPoints", 0);
        level = EncryptedPlayerPrefs.GetInt("playerLevel", 1);


        // At the maximum level there is nothing to fill, so the bar only shows "Maximum".
        if (level == GameCalculator.level.Length)
        {
            totalExp.Text = "Maximum";
            filling = false;
            yield break;
        }

        totalPlayerExp = EncryptedPlayerPrefs.GetInt("playerExp", 0);
        needExp = GameCalculator.level[level];
        // Game.gotExp is the latest gain; subtracting it gives the starting point of the
        // animation.
        int wasexp = totalPlayerExp - Game.gotExp;
        totalExp.Text = wasexp + " / " + needExp;

        float levelCurentPercent = (float)wasexp / (float)needExp;
        SetExpBar(levelCurentPercent);

        float perc = (float)wasexp / (float)needExp;
        SetFillBar(perc, xpfill, defxpfillsize);

        // The animation waits for the screen fade-in to end, then one more second.
        while (!darkness.isFaded)
            yield return null;

        yield return new WaitForSeconds(1);
        int i = wasexp;

        float step = 0.0f;
        float speed = 0.25f;
        int sub = 0;
        int totalexp = totalPlayerExp;

        while (true)
        {
            totalExp.Text = i + " / " + needExp;

            // SmoothStep eases from wasexp to totalexp as step goes from 0 to 1, which takes four
            // seconds at 0.25 per second; sub removes experience already spent on level-ups.
            i = (int)Mathf.SmoothStep(wasexp, totalexp, step) - sub;

            step += Time.deltaTime * speed;

            levelCurentPercent = (float)i / (float)needExp;
            SetExpBar(levelCurentPercent);

            perc = (float)i / (float)needExp;
            SetFillBar(perc, xpfill, defxpfillsize);

            // Example: wasexp 80, total 130, needExp 100. When i reaches 100, sub becomes 100, the
            // level rises and i restarts at 0, and the animation then runs to 30.
            if (i >= needExp)
            {
                sub += needExp;
                level++;
                hasBars++;

                UpdateStats();

                waslevelup = true;

                levelUp.enabled = true;
                StartCoroutine(Fade.use.Alpha(levelUp, 1, 0, 1.5f));
                StartCoroutine(Mathfx.ScaleFrom(levelUp.transform, new Vector3(0, 0, 1), new Vector3(3, 1.5f, 1), 5));

                EncryptedPlayerPrefs.SetInt("playerExpPoints", hasBars);
                // Stored experience is kept relative to the current level, so the needed amount is
                // removed on each level-up.
                totalPlayerExp -= needExp;
                EncryptedPlayerPrefs.SetInt("playerExp", totalPlayerExp);
                EncryptedPlayerPrefs.SetInt("playerLevel", level);

                // Reaching the maximum level ends the animation and clears the pending gain.
                if (level == GameCalculator.level.Length)
                {
                    totalExp.Text = "Maximum";
                    DoneFilling();
                    yield break;
                }

                i = 0;
                needExp = GameCalculator.level[level];
            }

            totalExp.Text = i + " / " + needExp;

            // The animation ends when i reaches the remaining experience, which is totalexp minus
            // sub.
            if (i >= (totalexp - sub))
            {
                DoneFilling();
                yield break;
            }

            // After a touch, the loop runs again without yielding, so step quickly reaches 1 and
            // the animation ends.
            if (!toched)
            {
                yield return null;
            }
        }

        yield break;
    }

    /// <summary>
    /// Clears the recorded gain so the next visit does not animate it again.
    /// </summary>
    void DoneFilling()
    {
        Debug.Log("Done filling set xp = 0");
        Game.gotExp = 0;
        EncryptedPlayerPrefs.SetInt("playerGotExp", Game.gotExp);
        filling = false;
    }

    public void SetExpBar(float perc)
    {
        perc = Mathf.Clamp01(perc);
        expBar.pixelInset = new Rect(expBar.pixelInset.x, expBar.pixelInset.y, expBarWidth * perc, expBar.pixelInset.height);
    }

    void UpdateMoney()
    {
        int money = EncryptedPlayerPrefs.GetInt("playerMoney");
        moneyText.Text = Mathfx.ConvertMoney(money.ToString());
    }

    /// <summary>
    /// Loads level, free points and experience from storage and sets the labels and experience bar
    /// from them.
    /// </summary>
    void Stats()
    {
        hasBars = EncryptedPlayerPrefs.GetInt("playerExpPoints", 0);
        level = EncryptedPlayerPrefs.GetInt("playerLevel", 1);
        totalPlayerExp = EncryptedPlayerPrefs.GetInt("playerExp", 0);

        if (level < GameCalculator.level.Length)
        {
            needExp = GameCalculator.level[level];
            totalExp.Text = totalPlayerExp + " / " + needExp;
        }
        else
        {
            totalExp.Text = "Maximum";
        }

        levelNum.Text = "Level " + level;
        totalBars.Text = "x " + hasBars;

        SetExpBar((float)totalPlayerExp / (float)needExp);
    }

    /// <summary>
    /// Refreshes the labels from the fields without reading storage; "Maximum" replaces the
    /// experience text at the cap.
    /// </summary>
    void UpdateStats()
    {
        levelNum.Text = "Level " + level;
        totalExp.Text = totalPlayerExp + " / " + needExp;
        totalBars.Text = "x " + hasBars;

        if (level >= GameCalculator.level.Length)
            totalExp.Text = "Maximum";
    }

    private void CalcStatsFormRect()
    {
        SetBalancedPixelInsectToTexture(back1, 0.4531F, 0.0350f, 0.3281f);
        SetBalancedPixelInsectToTexture(back2, 0.0781f, 0.0729f, 0.2520f);
        SetBalancedPixelInsectToTexture(bar, 0.0469F, 0.1000f, 0.2686f);
        SetBalancedPixelInsectToTexture(statstexture, 0.3931f, 0.05f, 0.3481f);

        // Row metrics shared by AdjustLine; the row height splits back1 evenly across the rows.
        _lineWidth = back1.pixelInset.x + back1.pixelInset.width - (statstexture.pixelInset.width + statstexture.pixelInset.width);
        _lineHeight = back1.pixelInset.height / (lines.Length);
        // The rows' left edge: statstexture's right edge plus its left margin inside back1.
        _lineLeft = 2 * statstexture.pixelInset.x + statstexture.pixelInset.width - back1.pixelInset.x;

        for (int i = 0; i < lines.Length; i++)
        {
            AdjustLine(lines[i], i);
        }

        // Resets the transform so the pixel inset alone places the button; z sets its draw order
        // among GUITextures.
        applyButton.transform.position = new Vector3(0, 0, 2);
        SetBalancedPixelInsectToTexture(applyButton, 0.0781f, 0.2309f, 0.252f);
        // Mirrors back2's left offset across back1's center, so the button's right edge is as far
        // from back1's right edge as back2 is from its left edge.
        applyButton.pixelInset = new Rect(2 * back1.pixelInset.x + back1.pixelInset.width - applyButton.pixelInset.width - back2.pixelInset.x,
                applyButton.pixelInset.y, applyButton.pixelInset.width, applyButton.pixelInset.height);
    }

    private float _lineWidth;
    private float _lineHeight;
    private float _lineLeft;

    /// <summary>
    /// Lays out one row: minus and plus buttons at 2/3 of the row height with a 69:64
    /// width-to-height ratio, and five square bars spaced evenly between them. The terms
    /// lines.Length - index - 1 put row 0 at the top.
    /// </summary>
    private void AdjustLine(GameObject line, int index)
    {
        var LINE_HEIGHT = _lineHeight * 2 / 3;
        var BTN_WIDTH = LINE_HEIGHT / 64 * 69;
        var LEFT = back1.pixelInset.x + back1.pixelInset.width - BTN_WIDTH - 2 * (statstexture.pixelInset.x - back1.pixelInset.x);
        // The gap between the buttons is split into six, so bar k is centered k steps from the
        // minus button; CENTER_MARGIN (half a bar) centers each bar on its step.
        var WIDTH = (LEFT - (_lineLeft + BTN_WIDTH)) / 6;
        var HEIGHT = Mathf.Round(_lineHeight * 0.4f);
        var CENTER_MARGIN = HEIGHT * 0.5f;

        GameObject child;

        // Children are matched by name; any child named otherwise keeps its current layout.
        foreach (Transform t in line.transform)
        {
            child = t.gameObject;
            switch (child.name)
            {
                case "minus":
                    child.transform.position = new Vector3(0, 0, 2);
                    child.GetComponent<GUITexture>().pixelInset = new Rect(_lineLeft, back1.pixelInset.y + (lines.Length - index - 1 + 0.1111111f) * _lineHeight + index * back1.pixelInset.height * 0.02f, BTN_WIDTH, LINE_HEIGHT);
                    break;
                case "plus":
                    child.transform.position = new Vector3(0, 0, 2);
                    child.GetComponent<GUITexture>().pixelInset = new Rect(LEFT, back1.pixelInset.y + (lines.Length - index - 1 + 0.1111111f) * _lineHeight + index * back1.pixelInset.height * 0.02f, BTN_WIDTH, LINE_HEIGHT);
                    break;
                case "cube1":
                    child.transform.position = new Vector3(0, 0, 2);
                    child.GetComponent<GUITexture>().pixelInset = new Rect(_lineLeft + BTN_WIDTH + WIDTH - CENTER_MARGIN, back1.pixelInset.y + (lines.Length - index - 1 + 0.25f) * _lineHeight + index * back1.pixelInset.height * 0.02f, HEIGHT, HEIGHT);
                    break;
                case "cube2":
                    child.transform.position = new Vector3(0, 0, 2);
                    child.GetComponent<GUITexture>().pixelInset = new Rect(_lineLeft + BTN_WIDTH + 2 * WIDTH - CENTER_MARGIN, back1.pixelInset.y + (lines.Length - index - 1 + 0.25f) * _lineHeight + index * back1.pixelInset.height * 0.02f, HEIGHT, HEIGHT);
                    break;
                case "cube3":
                    child.transform.position = new Vector3(0, 0, 2);
                    child.GetComponent<GUITexture>().pixelInset = new Rect(_lineLeft + BTN_WIDTH + 3 * WIDTH - CENTER_MARGIN, back1.pixelInset.y + (lines.Length - index - 1 + 0.25f) * _lineHeight + index * back1.pixelInset.height * 0.02f, HEIGHT, HEIGHT);
                    break;
                case "cube4":
                    child.transform.position = new Vector3(0, 0, 2);
                    child.GetComponent<GUITexture>().pixelInset = new Rect(_lineLeft + BTN_WIDTH + 4 * WIDTH - CENTER_MARGIN, back1.pixelInset.y + (lines.Length - index - 1 + 0.25f) * _lineHeight + index * back1.pixelInset.height * 0.02f, HEIGHT, HEIGHT);
                    break;
                case "cube5":
                    child.transform.position = new Vector3(0, 0, 2);
                    child.GetComponent<GUITexture>().pixelInset = new Rect(_lineLeft + BTN_WIDTH + 5 * WIDTH - CENTER_MARGIN, back1.pixelInset.y + (lines.Length - index - 1 + 0.25f) * _lineHeight + index * back1.pixelInset.height * 0.02f, HEIGHT, HEIGHT);
                    break;
            }
        }
    }

    /// <summary>
    /// The bars are laid out and then widened to back1's width; the background and mask are set
    /// slightly narrower, at 99.5%.
    /// </summary>
    private void CalcLevelXpBarRect()
    {
        SetBalancedPixelInsectToTexture(expBar, 0.0625f, 0.0350f, 0.81f);
        expBar.pixelInset = new Rect(expBar.pixelInset.x, expBar.pixelInset.y, back1.pixelInset.width, expBar.pixelInset.height);
        SetBalancedPixelInsectToTexture(expBarBack, 0.0725f, 0.0350f, 0.805f);
        expBarBack.pixelInset = new Rect(expBarBack.pixelInset.x, expBarBack.pixelInset.y, back1.pixelInset.width * 0.995f, expBarBack.pixelInset.height);
        SetBalancedPixelInsectToTexture(expBarBackMask, 0.0725f, 0.0350f, 0.805f);
        expBarBackMask.pixelInset = new Rect(expBarBackMask.pixelInset.x, expBarBackMask.pixelInset.y, back1.pixelInset.width * 0.995f, expBarBackMask.pixelInset.height);
    }

    /// <summary>
    /// Localized status panels that Start swaps in by language.
    /// </summary>
    public Texture2D status_jp;
    public Texture2D status_ko;
    public Texture2D status_tw;

    public Texture2D status_ru;
    public Texture2D statsTexture_ru;
}
