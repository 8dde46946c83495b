/*
 * Initializes achievements and leaderboards and halves the logo insets on screens under 600 px
 * wide. It then runs two fade-in/fade-out phases of showtime/2 seconds each, hiding zalrizo
 * between them, and finally fades to the main menu.
 */
using UnityEngine;
public class SplashScreen : MonoBehaviour {
	public int showtime;
	public GUITexture zalroro;
	public GUITexture zalrizo;
	
	void Start(){
		AchievementController.InitAchievements();
		LeaderboardController.InitLeaderboards();
		if (Screen.width<600){
			Rect r = zalroro.pixelInset;
			// For example, an inset of (100,40,200,80) becomes (50,20,100,40).
			r = new Rect(r.x*0.5f,r.y*0.5f,r.width*0.5f,r.height*0.5f);
			zalroro.pixelInset = r;
			r = zalrizo.pixelInset;
			r = new Rect(r.x*0.5f,r.y*0.5f,r.width*0.5f,r.height*0.5f);
			zalrizo.pixelInset = r;
		}
		if (Darkness.instance != null)
			Darkness.instance.FadeIn();
		Invoke("Next", showtime*0.5f); 
	}
	void Next(){
		Darkness.instance.FadeOut(new Callback(ShowLogo));
	}
	void ShowLogo(){
		zalrizo.enabled = false;
		Darkness.instance.FadeIn();
		Invoke("End", showtime*0.5f); 
	}
	void End(){
		Darkness.instance.FadeOut(new Callback(GameManager.MainMenu));
	}
}
