/*
 * Static helpers play a tap "jump" on a GUITexture: the inset starts 30 px larger (scaled by
 * screen width/960) and shrinks back to its original size, keeping its center. The coroutines run
 * on LifeTimeController.instance. isHudTouched stays set during the animation, and Button ignores
 * presses while it is set.
 */
using UnityEngine;
using System.Collections;

public class ButtonAnimation : MonoBehaviour {
	
	public delegate void CallBack();

	public static bool isHudTouched;
	
	public static void Jump (GUITexture button) {
		if (button != null)
			LifeTimeController.instance.StartCoroutine(TapZoomIN(button, 30, null));
	}

	public static void Jump (GUITexture button, string eventName) {
		if (button != null)
			LifeTimeController.instance.StartCoroutine(TapZoomIN(button, eventName));
	}
	
	public static IEnumerator TapZoomIN (GUITexture curentRect, float length, CallBack callBack) {
		length *= (Screen.width/960f);
		isHudTouched = true;
		
		Rect startRect = curentRect.pixelInset;
				
		// On a 960-wide screen, the first frame adds 30 px to width and height and shifts x and y
		// by 15. The extra size falls to 0 as i nears 1, in steps of 0.08 per frame.
		for (float i = 0; i <= 1; i += 0.08f){
			
			// If the texture is destroyed mid-animation, the flag is still cleared and the
			// callback still runs.
			if (curentRect == null) {
				isHudTouched = false;
				if (callBack != null) 
					callBack();
				yield break;
			}
			
			Rect r = curentRect.pixelInset;
			r.width = startRect.width + Mathf.Lerp (length, 0, i);
			r.height = startRect.height + Mathf.Lerp(length, 0, i);
			r.x = startRect.x - (r.width - startRect.width) * 0.5f;
			r.y = startRect.y - (r.height - startRect.height) * 0.5f;
						
			curentRect.pixelInset = r;			
			yield return null;
		}
		
		curentRect.pixelInset = startRect;
		isHudTouched = false;
		
		if (callBack != null) 
			callBack();
	}
	
	public static IEnumerator TapZoomIN (GUITexture curentRect, string eventName) {
		float length = 30;
		
		// Unlike the callback overload, this one drops the tap if another animation is already
		// running.
		if (isHudTouched) {
			yield break;
		}
			
		length *= (Screen.width/960f);
		isHudTouched = true;
		
		Rect startRect = curentRect.pixelInset;
		
		for (float i = 0; i <= 1; i += 0.08f){
			
			if (curentRect == null) {
				isHudTouched = false;
				if (eventName != null) 
					EventManager.Invoke(eventName);
				yield break;
			}
			
			Rect r = curentRect.pixelInset;
			r.width = startRect.width + Mathf.Lerp (length, 0, i);
			r.height = startRect.height + Mathf.Lerp(length, 0, i);
			r.x = startRect.x - (r.width - startRect.width) * 0.5f;
			r.y = startRect.y - (r.height - startRect.height) * 0.5f;
						
			curentRect.pixelInset = r;			
			yield return null;
		}
		
		curentRect.pixelInset = startRect;
		isHudTouched = false;
		// The event fires only after the inset is restored and the flag is cleared.
		if (eventName != null) 
			EventManager.Invoke(eventName);
	}
	
}
