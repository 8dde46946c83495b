/*
 * Once in Awake, scales every GUITexture inset in the scene by screen height over 320, clamped to
 * at most 2. Example: at 640 px the factor is 2, so insets double and each GUIText switches to
 * retinaFont with a doubled pixelOffset. At 480 px the factor is 1.5: insets scale, but texts are
 * untouched.
 */
using UnityEngine;

public class GuiRatioFixer :  MonoBehaviour
{
    public Font normalFont, retinaFont;
    private float percenty;

    private void Awake()
    {
        Debug.LogError("GuiRatioFixer start ");
        percenty = (float)Screen.height / 320f;

        percenty = Mathf.Clamp(percenty, 0f, 2f);

        // Only objects present when Awake runs are scaled.
        GUITexture[] allTextures = UnityEngine.Object.FindObjectsOfType(typeof(GUITexture)) as GUITexture[];
        foreach (GUITexture texture in allTextures)
        {
            AdjustResolution(texture);
        }
        
        GUIText[] allTexts = UnityEngine.Object.FindObjectsOfType(typeof(GUIText)) as GUIText[];
        foreach (GUIText text in allTexts)
        {
            ApplyFont(text);
        }

        Debug.LogError("GuiRatioFixer end ");
    }
    
    private void AdjustResolution(GUITexture obj)
    {
        obj.pixelInset = new Rect(obj.pixelInset.x * percenty,
                                                     obj.pixelInset.y * percenty,
                                                     obj.pixelInset.width * percenty,
                                                     obj.pixelInset.height * percenty);
    }

    private void ApplyFont(GUIText text)
    {
        if (percenty < 2)
            return;
        text.font = retinaFont;
        text.pixelOffset *= 2;
    }
}
