/*
 * Lays out the in-app purchase widgets, which are GUITextures, for the current screen size: a grid
 * of purchase buttons with BUY labels, and a status form in the top-right corner with an XP bar
 * and money text. Awake publishes the component through the static instance, which OnDestroy
 * clears, so other scripts can call DeactivateInfo. Start hides the remove-ads text and then runs
 * the grid and status-form calculations in that order.
 */
using UnityEngine;

public class GetMoreGUI : BaseGUI
{
    public static GetMoreGUI instance;

    public GameObject[] inappButtons;

    public float inappButtonsPadding = 0.02f;

    public float inappButtonHorizontalMargin = 0.06f;

    private int rowCount = 3;

    private int columnCount = 3;

    private int buttonsWithoutText;

    private int textIndex = 1;

    public GUIText removeAdtext;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        MusicPlay.getInstance().setAudioSourceVol("Main Camera",1, 0);
		Debug.LogError("GetMoreGUI start");
       
       Debug.LogError("removeAdtext start ");
        if (removeAdtext)
            removeAdtext.enabled = false;
       Debug.LogError("CalcBackgroundRect start ");
        CalcBackgroundRect();
       Debug.LogError("CalcBackgroundRect enfsfsd ");
        CalcInnappButtonRects();
        Debug.LogError("CalcInnappButtonRects end ");
        CalcStatusFormRect();
		Debug.LogError("GetMoreGUI false ");
    }

    public Texture2D backko;
    public Texture2D backtw;
    public Texture2D backru;

    public void DeactivateInfo()
    {
        if (removeAdtext)
            removeAdtext.enabled = false;
    }
    
    #region InApp button rect calc

    private void CalcInnappButtonRects()
    {
        // Cells are squares whose side is the padded screen height divided by rowCount. Example at
        // 640 px height: container 640 - 25.6 = 614.4, cell 204.8, button width 204.8 - 24.576 =
        // 180.224.
        float containerHeight = Screen.height - Screen.height * inappButtonsPadding * 2;
        float containerWidth = containerHeight / rowCount;
        float buttonWidth = containerWidth - containerWidth * inappButtonHorizontalMargin * 2;

        for (int i = 0; i < inappButtons.Length; i++)
        {
            if (inappButtons[i] == null) continue;
            // The height keeps the texture's aspect ratio at the fixed button width, and vPadding
            // centres the button vertically in its cell.
            float ratio = buttonWidth / inappButtons[i].GetComponent<GUITexture>().texture.width;
            float height = inappButtons[i].GetComponent<GUITexture>().texture.height * ratio;
            float padding = containerWidth * inappButtonHorizontalMargin;
            float vPadding =  (containerWidth - height) / 2;

            // Buttons fill the grid left to right. Rows are flipped because pixelInset y grows
            // upward, so index 0 lands in the top row. Example: index 4 is column 1, row 1, giving
            // x = 12.8 + 204.8 + 12.288 = 229.888.
            float x = Screen.height * inappButtonsPadding + (i % columnCount) * containerWidth + padding;
            float y = Screen.height * inappButtonsPadding + ((rowCount - 1) - (i / columnCount)) * containerWidth + vPadding;

            inappButtons[i].GetComponent<GUITexture>().pixelInset = new Rect(x, y, buttonWidth, height);
            // The last buttonsWithoutText entries keep their text; all earlier ones get the BUY
            // label.
            bool needSetText = i + buttonsWithoutText < inappButtons.Length;

            if (needSetText)
            {
                inappButtons[i].GetComponent<GUIText>().text = string.Empty;
                // textIndex 1 picks the second GUIText found on the button or its children, so
                // each labelled button needs at least two.
                GUIText[] texts = inappButtons[i].GetComponentsInChildren<GUIText>();
                
                texts[textIndex].GetComponentInChildren<GUIText>().text = "BUY";
                texts[textIndex].GetComponentInChildren<GUIText>().enabled = true;
                texts[textIndex].GetComponentInChildren<GUIText>().pixelOffset = new Vector2(x + buttonWidth * 0.5f, y + height * 0.2f);
                // The font depends on screen height. Exactly 320 uses fonts[0], anything else up
                // to 480 (heights below 320 included) uses fonts[1], and taller screens use
                // fonts[2]. At 640 the ratio is 2, so fonts[2] is used.
                float percenty = (float)Screen.height / 320f;

                if (percenty == 1f)
                {
                    texts[textIndex].GetComponentInChildren<GUIText>().font = fonts[0];
                }
                else if (percenty <= 1.5f)
                {
                    texts[textIndex].GetComponentInChildren<GUIText>().font = fonts[1];
                }
                else
                {
                    texts[textIndex].GetComponentInChildren<GUIText>().font = fonts[2];
                }
            }
        }
    }


   
    #endregion

    #region StatusForm rect calc

    void CalcStatusFormRect()
    {
        
        // The form takes 30% of the screen height, keeps its texture's aspect ratio and sits in
        // the top-right corner, offset by the padding fractions.
        float height = Screen.height * 0.3f;
        float ratio = height / statusForm.texture.height;
        float width = statusForm.texture.width * ratio;
        statusForm.pixelInset = new Rect(Screen.width - width - Screen.width * statusFormHorizontalPadding, Screen.height - height - Screen.height * statusFormVerticalPadding, width, height);
        float xpBarWidth = width * 0.4523f;// 217 / 480;
        float xpBarHeight = height * 0.08f;//8 / 100;
        float xPad = width * 0.554f + Screen.width * statusFormHorizontalPadding ; //266 / 480 + padding;
        float yPad = height * 0.19f + Screen.height * statusFormVerticalPadding ;
        // The XP bar and money text are placed as fractions of the form's size, measured from the
        // top-right, so they follow the form.
        statusFormXpBar.pixelInset = new Rect(Screen.width - xPad, Screen.height - yPad, xpBarWidth, xpBarHeight);
        float xPad2 = width * 0.337f + Screen.width * statusFormHorizontalPadding;
        float yPad2 = height * 0.32f + Screen.height * statusFormVerticalPadding;
        statusFormMoney.GetComponent<GUIText>().pixelOffset = new Vector2(Screen.width - xPad2, Screen.height - yPad2);

        Font font;
        float percenty = (float)Screen.height / 320f;
        
        if (percenty == 1f)
        {
            font = fonts[0];
        }
        else if (percenty <= 1.5f)
        {
            font = fonts[1];
        }
        else
        {
            font = fonts[2];
        }
        statusFormMoney.font = font;

        // Called after the bar's inset has been set.
        gameObject.GetComponent<FillXpBar>().InitBar();
    }

    #endregion
    
}
