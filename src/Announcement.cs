/*
 * Drives one info panel that shows a game announcement, an about text or a customer-service line.
 * Each opener plays the "close" effect sound and activates the panel. Start launches two
 * coroutines that request sdk.url with suffix "2" for the announcement text and suffix "1" for a
 * JSON config. Their results land in static fields, so they outlive this panel being hidden or
 * recreated. Showing the announcement before its request succeeds displays fixed default text
 * instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;

public class Announcement : MonoBehaviour {
	
	public Text title;
	public Text content;
	/// <summary>
	/// Filled only by a successful GetAnnonceText, and read by ShowAnnouncement only once
	/// is_get_announcement is true.
	/// </summary>
	private static string announcement_str = string.Empty;
	private static bool is_get_announcement = false;
	/// <summary>
	/// Stays true unless the config request succeeds and its "TallaZaAds" value reads as false.
	/// </summary>
	public static bool config_flag = true;
	// Use this for initialization
	void Start () {
		StartCoroutine(GetAnnonceText());
		StartCoroutine(GetAnnonceConfig());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Close(){
		MusicPlay.getInstance().setAudioSourceVol("close", 0, 1);
		gameObject.SetActive(false);
	}
	public void ShowAnnouncement(){
		MusicPlay.getInstance().setAudioSourceVol("close", 0, 1);
		gameObject.SetActive(true);
		title.text = "游  戏  公  告";
		
	
		// The flag decides, not the string, so an empty but successful response still replaces the
		// default text.
		if(is_get_announcement){
			content.text = announcement_str;
			
		}else{
			content.text = "默认公告";
		}

		
	}
	
	public void ShowAbout(){
		MusicPlay.getInstance().setAudioSourceVol("close", 0, 1);
		gameObject.SetActive(true);
		title.text = "关  于";
		string about = "发行商：示例发行有限公司\n制作方: 示例制作有限公司\n版本号: 2.3\n";
		
		string clsName="com.csharp.message.MUtils";
		string metodName="getInstance";
		
		// The shown text is whatever getAboutInf returns on the object that the Java class's
		// static getInstance gives back, reached through Unity's Android Java bridge.
		AndroidJavaClass cls=new AndroidJavaClass(clsName);
		AndroidJavaObject obj = cls.CallStatic<AndroidJavaObject>(metodName);
		about = obj.Call<string>("getAboutInf");
			
		content.text = about;
		
	}
	
	public void ShowService(){
		MusicPlay.getInstance().setAudioSourceVol("close", 0, 1);
		gameObject.SetActive(true);
		title.text = "客  服";
		content.text = "客服电话： 4000000000";
	}

	
	public static IEnumerator GetAnnonceText()
	{
		string url = sdk.url + "2";
		WWW www = new WWW(url);
		yield return www;
		// A failed request leaves both static fields unchanged, so the default text keeps showing.
		if(www.isDone && string.IsNullOrEmpty(www.error))
		{
			announcement_str = www.text;
			is_get_announcement = true;
		}

	}
	
	public static IEnumerator GetAnnonceConfig()
	{
		string url = sdk.url + "1";
		WWW www = new WWW(url);
		
		yield return www;
		if(www.isDone && string.IsNullOrEmpty(www.error))
		{
			JSONNode configData = JSON.Parse(www.text);
			
			config_flag = configData["TallaZaAds"].AsBool;
		}

	}

}
