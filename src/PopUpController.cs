/*
 * Yes/no confirmation dialog spawned from the "PopUp" resource prefab. Show stores the two
 * callbacks in static events, instantiates the prefab and has it listen for YES_BUTTON and
 * NO_BUTTON. Either button runs its callback, if any, then Hide clears the callbacks, listeners
 * and isActive flag and destroys the dialog.
 */
using UnityEngine;

public sealed class PopUpController : MonoBehaviour
{
    public SysFontText yesText;
    public SysFontText noText;
    public SysFontText message;

    public static bool isActive;

    /// <summary>
    /// Static, so only one pair of callbacks exists; a second Show before a click replaces the
    /// first pair.
    /// </summary>
    private static event EventHandler onYesEvent;
    private static event EventHandler onNoEvent;

    public static void Show(string yes_text, string no_text, string message, EventHandler onyes, EventHandler onno)
    {
        onYesEvent = onyes;
        onNoEvent = onno;
        GameObject go = Instantiate(Resources.Load<GameObject>("PopUp")) as GameObject;
        go.GetComponent<PopUpController>().Init(yes_text, no_text, message);
        isActive = true;
    }

    void Init(string yes_text, string no_text, string message)
    {
        EventManager.AddListener("YES_BUTTON", OnYesClick);
        EventManager.AddListener("NO_BUTTON", OnNoClick);
        yesText.Text = yes_text;
        noText.Text = no_text;
        this.message.Text = message;
    }

    void OnNoClick()
    {
        if (onNoEvent != null)
            onNoEvent();
        Hide();
    }

    void OnYesClick()
    {
        if (onYesEvent != null)
            onYesEvent();
        Hide();
    }

    void Hide()
    {
        onYesEvent = null;
        onNoEvent = null;
        EventManager.RemoveListener("YES_BUTTON", OnYesClick);
        EventManager.RemoveListener("NO_BUTTON", OnNoClick);
        isActive = false;
        Destroy(gameObject);
    }
}
