/*
 * Makes a GUITexture clickable: a left-mouse press inside it plays a jump animation and fires
 * eventName through EventManager, either after the animation or immediately when instant is set.
 */
using UnityEngine;

public class Button : MonoBehaviour {

	protected void Start()
	{
		blocked = false;
		EventManager.AddListener("BlockScreen",new EventHandler(OnBlock));
	}
	
	public float blockTime;
	public bool instant = false;
	public string eventName;
	public static bool blocked;
	
	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (GetComponent<GUITexture>().HitTest(Input.mousePosition))
			{
				MyOnMouseDown();
			}
		}
	}
	
	protected void MyOnMouseDown()
	{
		// blocked is static, so it is shared by every button. OnBlock toggles it, so a call now
		// plus one after blockTime blocks all buttons for blockTime seconds; the BlockScreen event
		// also toggles it.
		if (blocked || ButtonAnimation.isHudTouched) return;
		if (!Mathf.Approximately(blockTime,0))
		{
			OnBlock();
			Invoke ("OnBlock",blockTime);
		}
		if(!instant)
		{
			ButtonAnimation.Jump(GetComponent<GUITexture>(),eventName);
		}
		else
		{
			EventManager.Invoke(eventName);
			
			ButtonAnimation.Jump(GetComponent<GUITexture>());
		}
	}
	
	private void OnBlock()
	{
		blocked = !blocked;
	}
	
	
}
