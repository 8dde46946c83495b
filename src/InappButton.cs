/*
 * Store purchase button. On press it publishes its ids through static fields and fires the "BUY"
 * event. It then blocks every such button for blockTime seconds through the shared blocked flag.
 * Start subscribes to "BlockScreen" and swaps the button texture to match locale flags.
 */
using UnityEngine;

public class InappButton : MonoBehaviour
{
    public static InappButton pressedButton;
   
	public bool managed;
	public string id;
	public string itemId;
    public string testItemId;
    public string androidInAppItemId;
    public string androidInAppItemId_JP;
    public string amazonSKU;

    public static string selectedItemId;
    public static string selectedAndroidItemId;

    public static bool blocked = false;
    static float blockTime = 0.5f;
    static bool instant = true;

    public Texture2D jp;
    public Texture2D ko;
    public Texture2D tw;
    public Texture2D ru;

	// Use this for initialization
	protected void Start()
	{
		//Block all buttons
        EventManager.AddListener("BlockScreen", OnBlock);

        //JP
        if (Localizer.Instance.isjp)
        {
            // Later locale checks override earlier ones. The Russian texture applies only when one
            // is assigned.
            GetComponent<GUITexture>().texture = jp;
        }

        if (Localizer.Instance.isko)
        {
            GetComponent<GUITexture>().texture = ko;
        }

        if (Localizer.Instance.istw)
        {
            GetComponent<GUITexture>().texture = tw;
        }

        if (Localizer.Instance.isrus && ru != null)
        {
            GetComponent<GUITexture>().texture = ru;
        }
	}
	
	// Update is called once per frame
	private void Update () 
	{
	}
	
	protected void OnMouseDown()
	{	
        if (blocked)
            return;

        if (ButtonAnimation.isHudTouched)
            return;

        //For while pressing
        OnBlock();
        // The press sets blocked to true, and the delayed call flips it back after half a second.
        Invoke("OnBlock", blockTime);

        //from Store
        pressedButton = this;
        //selected item id
        selectedItemId = id;
        // The Android field gets itemId, while selectedItemId gets id.
        selectedAndroidItemId = itemId;
        //Trigger buy event
        EventManager.Invoke("BUY");

        //Button Press animation
        ButtonAnimation.Jump(GetComponent<GUITexture>());
	}

    void OnBlock()
    {
        // A toggle on a static flag shared by all buttons. The "BlockScreen" event and the timed
        // call each flip it, so any two calls cancel each other out.
        blocked = !blocked;
    }
}
