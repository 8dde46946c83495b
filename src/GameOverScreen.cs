/*
 * Draws the game-over screen with immediate-mode GUI: a full-screen background, a cloud panel with
 * a randomly picked quote and its author, and three image buttons. Start converts every rectangle
 * from fixed reference layouts into pixels of the current screen once, and OnGUI redraws from
 * those cached rects on each GUI event. Retry and quit hand the matching GameManager scene change
 * to the shared Darkness overlay as its fade-out callback.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable so quote text and author can be filled in the inspector as elements of the quotes
/// array.
/// </summary>
[System.Serializable]
public class Quote
{
	public string text;
	public string author;
}

class GameOverScreen : MonoBehaviour
{	
	public bool showAtCenter = false;
	public Texture background;				
	public Texture leaders, retry, quit, cloud;
	public Font font, fontRetina;
	public Font textFont, textFontRetina;	
	public Texture twitterTexture, facebookTexture;

	private Rect lead, retr, qui, clo, txtRect, authorRect;
	private Rect scoreTextRect, scoreTextRectShadow, scoreRect;
	private Rect twitterRect, facebookRect;
	
	public Vector2 pos;
	private Vector2 resolution, percent;	
	private Darkness darkness;
	public Quote[] quotes;
	private int quoteNumber;
	
	private void Start()
	{		
		resolution = new Vector2(Screen.width, Screen.height);
				
		// The button row origin comes from a 480x320 reference layout, and percent scales textures
		// made for 960x640. Example on a 960x640 screen: pos = (40, 460) and percent = (1, 1), so
		// retry sits at x = 40 + 302 = 342 and quit at 644.
		pos.x = resolution.x * 20f / 480f;	
		pos.y = resolution.y * 230f / 320f;		
		
		percent = new Vector2(resolution.x / 960f, resolution.y / 640f);
		
		lead = new Rect(pos.x, pos.y, leaders.width * percent.x, leaders.height * percent.y);
		retr = new Rect(pos.x + resolution.x * 151f / 480f, pos.y, retry.width * percent.x, retry.height * percent.y);
		qui = new Rect(pos.x + resolution.x * 302f / 480f, pos.y, quit.width * percent.x, quit.height * percent.y);
		clo = new Rect(resolution.x * 0.025f, resolution.y * 0.025f, cloud.width * percent.x, cloud.height * percent.y);
		
		txtRect = new Rect(clo.x + 30f / 1800f * resolution.x, clo.y  - 2f / 320f * resolution.y, clo.width - 28f * percent.x, clo.height - 40f * percent.y);
		authorRect = new Rect(clo.x + 15f / 1800f * resolution.x, clo.y + 58f / 320f * resolution.y, clo.width - 28f * percent.x, clo.height);
		
		scoreTextRect = new Rect(240f / 1800f * resolution.x, 94f / 320f * resolution.y, 400f * percent.x, 100f * percent.y);
		scoreTextRectShadow = new Rect(scoreTextRect.x - 1f / 240f * resolution.x, 94f / 320f * resolution.y, scoreTextRect.width, scoreTextRect.height);
		scoreRect = new Rect(scoreTextRect.x, scoreTextRect.y + 38f / 320f * resolution.y, scoreTextRect.width, scoreTextRect.height);
		
		twitterRect = new Rect(scoreTextRect.x + 240f / 1800f * resolution.x, scoreTextRect.y  + 86f / 320f * resolution.y, twitterTexture.width * percent.x, twitterTexture.height * percent.y);
		facebookRect = new Rect(twitterRect.x + 150f / 1800f * resolution.x, twitterRect.y, facebookTexture.width * percent.x, facebookTexture.height * percent.y);
		
		darkness = Darkness.instance;
		if (darkness != null){
			Darkness.instance.FadeIn();
		}
		
		// The int overload of Random.Range excludes the upper bound, so the index is valid
		// whenever quotes is non-empty. With no quotes it is 0, and ShowText returns before
		// indexing.
		quoteNumber = Random.Range(0, quotes.Length);

		// OnGUI uses only non-layout GUI calls, so the layout pass can be skipped.
		useGUILayout = false;
	}
	
	private void OnGUI ()
	{	
		GUI.depth = 0;		
		
		//Background
		GUI.DrawTexture(new Rect(0, 0, resolution.x, resolution.y + 4), background);
				
		GUI.DrawTexture(clo, cloud);
		
		if (Screen.width > 500){
			GUI.skin.font = fontRetina;
		} else {
			GUI.skin.font = font;
		}		
		// GetStyle returns the skin's shared Label style, so this alignment stays in effect for
		// later labels until ShowText changes it.
		GUIStyle style = GUI.skin.GetStyle("Label");
		
		style.alignment = TextAnchor.MiddleCenter;

		GUI.contentColor = Color.black;
		
		GUI.contentColor = Color.white;

		string stats = GameManager.scores.ToString();
		Rect socialStatsPos = new Rect(scoreRect.x - 1 * resolution.x / 240, scoreRect.y + 2 * resolution.y/160,  scoreRect.width, scoreRect.height);

		GUI.contentColor = Color.black;

		GUI.contentColor = Color.white;
		socialStatsPos = new Rect(scoreRect.x, scoreRect.y, scoreRect.width, scoreRect.height);
		// Two or more touches count as a pinch and block all three buttons, so a zoom gesture
		// cannot trigger a scene change; the buttons also wait until Darkness reports it has
		// faded.
		bool pinch = Input.touchCount > 1;
		if (GUI.Button(lead, leaders, GUIStyle.none))
		{
			if (darkness.isFaded && !pinch)
			{
			} 
		}
		if (GUI.Button(retr, retry, GUIStyle.none))
		{
			if (darkness.isFaded && !pinch)
			{
				darkness.FadeOut(new Callback(GameManager.ReplayScene));
			} 
		}
		if (GUI.Button(qui, quit, GUIStyle.none))
		{
			if (darkness.isFaded && !pinch)
			{
				darkness.FadeOut(new Callback(GameManager.SelectLevel));
			}			
		}

		ShowText();

		// Drawn last so the fading overlay covers the buttons and text.
		Darkness.instance.DrawDarkness();
	}	
		
	private void ShowText(){
		if (quotes.Length == 0){
			return;
		}		

		if (Screen.width > 500){
			GUI.skin.font = textFontRetina;
		} else {
			GUI.skin.font = textFont;
		}
		
		GUI.contentColor = Color.black;
		
		GUIStyle style = GUI.skin.GetStyle("Label");
		
		// The quote is top-left aligned in txtRect unless showAtCenter centres it. The author then
		// uses the lower-right corner of authorRect, set on the same shared style.
		style.alignment = TextAnchor.UpperLeft;
		if (showAtCenter){
			style.alignment = TextAnchor.MiddleCenter;
		}
		
		GUI.Label(txtRect, quotes[quoteNumber].text);
		
		GUI.contentColor = Color.red;
		
		style.alignment = TextAnchor.LowerRight;
		
		GUI.Label(authorRect, quotes[quoteNumber].author);
	}
}
