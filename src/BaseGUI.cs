/*
 * Lays out the shared HUD of a screen in pixels computed from the current screen size. The
 * background texture is scaled to cover the whole screen. A status panel is pinned to the
 * top-right corner, with its XP bar and money label placed at fixed fractions of the panel's size.
 * A font for the money label is chosen by screen height. Subclasses call the two Calc methods
 * after their textures are set, because both read texture sizes.
 */
using UnityEngine;

public class BaseGUI : MonoBehaviour {
	public GUITexture background;


	public GUITexture statusForm;
	public GUITexture statusFormXpBar;
	public GUIText statusFormMoney;

	public Font[] fonts;

	public float statusFormHorizontalPadding = 0.01f;
	public float statusFormVerticalPadding = 0.01f;
	
	
	/// <summary>
	/// Covers the screen without distortion by matching the dimension that needs the larger zoom
	/// and centering the overflow with a negative offset. For example, a 1024x512 texture on an
	/// 800x600 screen gives zoom 600/512 = 1.171875 and a scaled width of 1200, so h = 200 and the
	/// inset is (-200, 0, 1200, 600).
	/// </summary>
	protected void CalcBackgroundRect () {
		float backgroundAspect = background.texture.width / (float)background.texture.height;
		float screenAspect = Screen.width / (float)Screen.height;
		
		Rect newInset = new Rect(0,0,0,0);
		if (screenAspect < backgroundAspect) {
			float zoom = Screen.height / (float)background.texture.height;
			float h = (zoom * background.texture.width - Screen.width) / 2;
			newInset = new Rect (-h, 0, zoom * background.texture.width, Screen.height);
		}
		else {
			float zoom = Screen.width / (float)background.texture.width;
			float w = (zoom * background.texture.height - Screen.height) / 2;
			newInset = new Rect(0 , -w, Screen.width , zoom * background.texture.height );
		}

		background.pixelInset = newInset;
	}
	
	protected void CalcStatusFormRect() {
		Debug.Log ("cur name"+gameObject.name);
		float texWidth = statusForm.texture.width;
		float texHeight = statusForm.texture.height;
		
		float height = Screen.height * 0.3f;
		float heightCoef = height/texHeight;
		float width = (texWidth * heightCoef);
		
		// The panel is 30% of screen height, and its width keeps the texture's aspect; the padding
		// fractions move it in from the right and top edges.
		statusForm.pixelInset = new Rect(Screen.width - width - Screen.width*statusFormHorizontalPadding, Screen.height - height - Screen.height*statusFormVerticalPadding, width, height);
		
		float xpBarWidth = width * 0.4523f ;
		float xpBarHeight = height * 0.08f ;
		// The XP bar and money positions are measured back from the top-right corner, so they
		// follow the panel when padding changes.
		float xpBarX = (width*0.554f) + Screen.width*statusFormHorizontalPadding;
		float xpBarY = (height*0.19f) + Screen.height*statusFormVerticalPadding ;
		statusFormXpBar.pixelInset = new Rect(Screen.width - xpBarX, Screen.height - xpBarY, xpBarWidth, xpBarHeight);



		float moneyX = width * 0.337f + Screen.width * statusFormHorizontalPadding;
		float moneyY = height * 0.32f + Screen.height * statusFormVerticalPadding;
		statusFormMoney.GetComponent<GUIText>().pixelOffset = new Vector2(Screen.width - moneyX, Screen.height - moneyY);
		
		Font newFont;
		
		// At exactly 320 px tall, fonts[0] is used; up to 480 px (and below 320), fonts[1];
		// anything taller, fonts[2].
		float res = Screen.height/320f; 
		
		if (res == 1) {
			newFont = fonts[0];
		}
		else if (res <= 1.5) {
			newFont = fonts[1];
		}
		else {
			newFont = fonts[2];
		}
		statusFormMoney.font = newFont;
	}
}
