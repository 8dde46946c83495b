/*
 * Runs the About screen: after a short delay it sizes the background, picks a font size and fades
 * in. Each frame, once the fade reports finished, it hit-tests the last touch that began against
 * four buttons. The three legal buttons open a web page half a second later, and the exit button
 * fades out to the main menu.
 */
using UnityEngine;
using System.Collections;

public class About : BaseGUI {
	public GUITexture TOS;
	public GUITexture PP;
	public GUITexture EULA;
	public GUITexture exit;
	public GUIText upperText1;
	public GUIText upperText2;
	public GUIText lowerText1;
	public GUIText lowerText2;
	IEnumerator Start () {
		yield return new WaitForSeconds(0.02f);
		CalcBackgroundRect();
		CalcTexts();
		if(Darkness.instance!=null)
			Darkness.instance.FadeIn();
	}
	void Update () {
		Vector2 touchPosition = Vector2.zero;
		int count = Input.touchCount;
		for (int i = 0; i < count; i++) {
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began) {
				touchPosition = touch.position;
			}
		}
		if(Darkness.instance.isFaded){
			if(CheckButtonTouch(TOS,touchPosition)){
				Invoke("OnTOS",0.5f);
			}
			if(CheckButtonTouch(PP,touchPosition)){
				Invoke("OnPP",0.5f);
			}
			if(CheckButtonTouch(EULA,touchPosition)){
				Invoke("OnEULA",0.5f);
			}
			if(CheckButtonTouch(exit,touchPosition)){
				Darkness.instance.FadeOut(new Callback(GameManager.MainMenu));
			}
		}
	}

	void OnTOS(){
		Application.OpenURL("http://legal.example/legalapp/WEBTERMS/US/en/PC/");
	}
	void OnPP(){
		Application.OpenURL("http://legal.example/legalapp/WEBPRIVACY/US/en/PC/");
	}
	void OnEULA(){
		Application.OpenURL("http://legal.example/legalapp/mobileeula/US/en/OTHER/");
	}
	/// <summary>
	/// Set by the first button hit and cleared by the TapZoomIN completion delegate, so other
	/// presses are ignored while a button's zoom animation runs.
	/// </summary>
	bool backButtonDown	= false;
	bool CheckButtonTouch(GUITexture button, Vector3 touchPos){
		if(!backButtonDown){
			backButtonDown=button.HitTest(touchPos);
			if(backButtonDown){
				button.transform.Translate(new Vector3(0,0,1));
				StartCoroutine_Auto(MainMenu.TapZoomIN(button,30f,delegate {backButtonDown=false;}));
				return true;
			}
		}
		return false;
	}
	void CalcTexts(){
		// Screen height over 320 picks the font: exactly 320 px gives fonts[0], any other height
		// up to 480 (including below 320) gives fonts[1], and taller screens give fonts[2].
		float h = Screen.height/320f;
		if(h==1){
			SetFonts(fonts[0]);
		}else if(h<=1.5){
			SetFonts(fonts[1]);
		}else{
			SetFonts(fonts[2]);
		}
	}
	void SetFonts(Font _font){
		upperText1.font=_font;
		upperText2.font=_font;
		lowerText1.font=_font;
		lowerText2.font=_font;
	}
}
