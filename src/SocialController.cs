/*
 * Pays a once-a-day reward for posting to Facebook or Twitter, using native dialogs. Entry
 * handlers check the daily limit. Logged-in callbacks block the screen and ask for confirmation.
 * Posted callbacks store the current Unix time and add 500 to the stored money. On Android it uses
 * Java calls, and on other platforms it uses __Internal native functions. The ask dialog is given
 * this GameObject's name and a callback method name so it can report the answer back.
 */
using System;
using System.Runtime.InteropServices;

using UnityEngine;

public class SocialController : MonoBehaviour {
	private string post = "I just grabbed $500 in Mafia Rush for iOS and Android. Wanna join the Mafia I'll make you an offer you can't refuse";
	
	/// <summary>
	/// Set only by initAndroidPlugin; jo is the current Android activity, which Mask and UnMask
	/// call into.
	/// </summary>
	private static AndroidJavaClass jc;
	private static AndroidJavaObject jo;
	
	[DllImport ("__Internal")]
	public static extern void _BlockScreen();
	[DllImport ("__Internal")]
	public static extern void _UnlockScreen();
	[DllImport ("__Internal")]
	public static extern void _ShowPopUp(string title, string message);
	[DllImport ("__Internal")]
	public static extern void _ShowAskPopUp(string title, string message, string obj, string callback);
	[DllImport ("__Internal")]
	public static extern void _Kill();
	
	private bool isConnectedToInternet = false;
	
	void Start () {	
		string p = Enemy.sec + WeaponIcon.sec + EncryptedPlayerPrefs.GetString("sec");
		this.isConnectedToInternet = true;
	}
	
	void OnDestroy(){
	}
	
	public static bool CheckPosted(){
		int posted =EncryptedPlayerPrefs.GetInt("fbPostedDate",0);
		// A post within the last 86400 seconds (24 hours) counts as already done; the default 0
		// lies far in the past, so a player with no stored date may post.
		if (CurentUnixTime()-posted <86400){
			return true;
		}
		return false;
	}
	
	public static bool CheckTwitted(){
		int posted =EncryptedPlayerPrefs.GetInt("tweetPostedDate",0);
		if (CurentUnixTime()-posted <86400){
			return true;
		}
		return false;
	}
	//TWITTER
	#region twitter EVENTS ANDROID

	void OnAndroidTwitterInit(){
		Debug.Log ("Twitter inited!");
	}

	void OnTwitter(){
		if (!isConnectedToInternet){
			ShowPopup("Error", Localizer.Instance.NoNetwork());
			return;
		}
		if (CheckTwitted()){
			ShowPopup("Twitter", Localizer.Instance.OnceDay());
			return;
		}
		Debug.Log("OnTwitter");
	}
	
	void OnTwitterLogged(){
		Mask();
		Debug.Log("twitter logged succesfully");
		// Mask is not called here, unlike OnTwitterLogged, so on this path the screen is not
		// blocked before the confirmation dialog.
		ShowAskPopup("Twitter", "You are going to post \""+post+"\"", this.gameObject.name, "OnTwitterSelectedAnswer");
	}
	
	void OnAndroidTwitterLogged(string username){
		Debug.Log ("User "+username+" successful logged in twitter!");
		ShowAskPopup("Twitter", "You are going to post \""+post+"\"", this.gameObject.name, "OnTwitterSelectedAnswer");
	}

	void OnTwitterSelectedAnswer(string answer){
		Debug.Log ("ANSWER: "+answer);
		// Only the exact string "YES" goes on to posting; any other answer unblocks the screen.
		if (answer == "YES"){
			Debug.Log ("YES anser");
			PostTwitter();
		}
		else {
			Debug.Log ("NO anser");
			UnMask();
		}
	}
	
	void PostTwitter(){

	}
	
	void OnTwitterLoggedError(string msg){
		ShowPopup("Twitter", msg);
		UnMask();
	}
	
	void OnTwitterPosted(){
		// Storing the time before paying out makes CheckTwitted refuse another reward for the next
		// 24 hours.
		EncryptedPlayerPrefs.SetInt("tweetPostedDate",CurentUnixTime());
		AddMoney(500);
		ShowPopup("Twitter", Localizer.Instance.Twitted());
		UnMask();
	}

	void OnAndroidTwitterPosted(System.Object response){
		Debug.Log("posted!");
		EncryptedPlayerPrefs.SetInt("tweetPostedDate",CurentUnixTime());
		AddMoney(500);
		ShowPopup("Twitter", Localizer.Instance.Twitted());
		UnMask();
	}
	
	void OnTwitterPostedFailed(string msg){
		ShowPopup("Twitter posted error:", msg);
		UnMask();
	}
	#endregion
	
	#region Facebook EVENTS ANDROID

	void OnFacebook(){
		if (!isConnectedToInternet){
			ShowPopup("Error", Localizer.Instance.NoNetwork());
			return;
		}
		if (CheckPosted()){
			ShowPopup("Facebook", Localizer.Instance.OnceDay());
			return;
		}
	}
	
	void OnFacebookLogged(){
		Debug.Log("OnFacebookLogged!");
		Mask();
		ShowAskPopup("Facebook", "You are going to post \""+post+"\"", this.gameObject.name, "OnFacebookSelectedAnswer");
	}
	
	void OnFacebookSelectedAnswer(string answer){
		if (answer == "YES"){
			PostFacebook();
		}
		else {
			UnMask();
		}
	}
	
	void PostFacebook(){
	}
	
	void OnFacebookPostedH(string error, object result){
		// A non-null error goes to the failure popup; otherwise the success path stores the date
		// and pays out.
		if (error != null){
			Debug.LogError ("error facebook posting: "+error);
			OnFacebookPostedFailed(error);
		}
		else{
			Debug.Log ("success facebook posting!");
			OnFacebookPosted();
		}
	}
	
	void OnFacebookLoggedError(string msg){
		ShowPopup("Facebook", msg);
		UnMask();
	}
	
	void OnFacebookPosted(){
		EncryptedPlayerPrefs.SetInt("fbPostedDate",CurentUnixTime());
		AddMoney(500);
		ShowPopup("Facebook", Localizer.Instance.StatusUpdated());
		UnMask();
	}
	
	void OnFacebookPostedFailed(string msg){
		ShowPopup("Facebook", msg);
		UnMask();
	}
	
	#endregion
	
	
	#region OTHER
	public static void AddMoney(int money){
		Debug.Log ("added "+money+" money");
		// Adds the reward directly to the stored playerMoney value.
		int curs = EncryptedPlayerPrefs.GetInt("playerMoney");
		EncryptedPlayerPrefs.SetInt("playerMoney", curs+ money);
	}
	
	#endregion
	
	#region view controll AND JAVA INTEGRATION

	void Mask(){
		if (Application.platform == RuntimePlatform.Android){
			// On Android, jo must already be set by initAndroidPlugin, or this call fails on null.
			jo.Call("BlockScreen");
		}
		else {
			_BlockScreen();
		}
	}

	void UnMask(){
		if (Application.platform == RuntimePlatform.Android){
			jo.Call("UnlockScreen");
		}
		else {
			_UnlockScreen();
		}
	}

	public static void initAndroidPlugin() {
		if (Application.platform == RuntimePlatform.Android){
			// Must run before Mask or UnMask on Android; on other platforms it does nothing and jo
			// stays null.
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

			jo = jc.GetStatic<AndroidJavaObject>("currentActivity");    
		}
	}

	public static void ShowPopup(string title, string text){
		if (Application.platform == RuntimePlatform.Android){
		// The using block disposes the Java class handle after the static call.
		using(AndroidJavaClass entryPoint = new AndroidJavaClass("com.zalroro.gardevo.mafiarush.jp.ExitDialog")){
			entryPoint.CallStatic("ShowInfo", title, text);
		}
		}
		else {
			_ShowPopUp(title, text);
		}
	}

	public static void ShowAskPopup(string title, string text, string obj, string callback){
		if (Application.platform == RuntimePlatform.Android){
			using(AndroidJavaClass entryPoint = new AndroidJavaClass("com.zalroro.gardevo.mafiarush.jp.ExitDialog")){
				entryPoint.CallStatic("ShowExitDialog", title, text, "Yes", "No", obj, callback);
			}
		}
	}

	#endregion

	#region Unixtimestamp formatting
	public static int CurentUnixTime(){
		// Whole seconds since the Unix epoch in UTC, cast to int, so values above int.MaxValue
		// seconds do not fit.
		TimeSpan timeSpan = DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0);
		int timestamp = (int) timeSpan.TotalSeconds;
		return timestamp;
	}
	#endregion
}
