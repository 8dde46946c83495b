/*
 * Draws a full-screen black overlay with OnGUI at alpha _color.a. FadeIn ramps alpha from 1 to 0,
 * and FadeOut ramps it from 0 to 1, then each runs an optional callback. Awake publishes the
 * single overlay as instance.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Darkness GUI screen element 
/// </summary>
public sealed class Darkness : MonoBehaviour {
	public static Darkness instance;
	
	public Texture _texture;
	public float step = 0.02f;
	
    public Color _color;
    public bool isFaded;
	
	Vector2 resolution;
	Vector2 percent;
	
	void Awake () {
		useGUILayout = false;
		instance = this;
		
		_color = Color.black;
        _color.a = 1;
        isFaded = true;		
		
		// The screen size is captured once, so the overlay keeps that size even if the resolution
		// changes.
		resolution = new Vector2(Screen.width, Screen.height);
	}
	
	public void DrawDarkness () {
		Color backup = GUI.color;
		
		GUI.color = _color;
		GUI.DrawTexture(new Rect(0, 0, resolution.x, resolution.y), _texture);
		GUI.color = backup;
	}
	
    public void SetIsFaded() {
        isFaded = true;
    }
    
    public void FadeIn(Callback callback = null, float pause = 0) {
		pause/=2;
        _color.a = 1;
        // Cancels any running fade so that only one coroutine changes the alpha.
        StopAllCoroutines();
        isFaded = false;
        StartCoroutine_Auto(Fade(-step, callback, pause));
        enabled = true;
    }

    public void FadeOut(Callback callback = null, float pause = 0) {
		pause/=2;
        _color.a = 0;
        StopAllCoroutines();
        isFaded = false;
        StartCoroutine(Fade(step, callback, pause));
        enabled = true;
    }
    
	
    /// <summary>
    /// Alpha moves by step every 0.02 s; at step 0.02 that is about 50 ticks, roughly one second.
    /// It then waits the halved pause, snaps alpha to 0 or 1, marks isFaded, disables the component
    /// so OnGUI stops drawing, and runs the callback.
    /// </summary>
    IEnumerator Fade (float step, Callback callback = null, float pause = 0) {		
		while (true) {
			_color.a += step;
			var stop = step < 0 ? _color.a <= 0 : _color.a >= 1;
			if (stop) break;
			yield return new WaitForSeconds(0.02f);
		}
		
		yield return new WaitForSeconds(pause);
		
		_color.a = step < 0 ? 0 : 1;
		isFaded = true;
		enabled = false;
		
		if (callback != null) callback();
	}
	
    public void Disable() {
        enabled = false;
    }
    
	void OnGUI() {
		DrawDarkness();
	}
}
