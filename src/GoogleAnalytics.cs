/*
 * Sends analytics hits to the Google Analytics Measurement Protocol collect endpoint as
 * fire-and-forget WWW POSTs. Awake keeps a single instance alive across scene loads. Start caches
 * screen size, device id and language, sends a session-start event and, optionally, a batch of
 * device-stat events. The static wrappers forward to that instance and do nothing until it exists.
 * Pausing and quitting send session-end, and resuming sends session-start. Every body repeats the
 * same base fields and ends with a random z value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class GoogleAnalytics : MonoBehaviour {
	public string propertyID;

	public bool AutoLogDeviceInfo = true;

	public static GoogleAnalytics instance;

	public string bundleID;
	public string appName;
	public string appVersion;
	private string screenRes;
	private string clientID;
	private string lang;
	private string url;
	private string agent;

	private Dictionary<string,string> headers;

	void Awake(){
		// Any later copy destroys its own GameObject at once, so only the first instance survives
		// and keeps handling calls.
		if(instance) {
			DestroyImmediate(gameObject);
		} else {
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		url = "http://www.google-analytics.com/collect";
		screenRes =Screen.width+"x"+Screen.height;
		clientID = SystemInfo.deviceUniqueIdentifier;
		lang=Application.systemLanguage.ToString();

		agent="";

		string operativeS = SystemInfo.operatingSystem;
		string operationOS = operativeS.Replace (".", "_").ToLower ();
		// Cuts the OS string to start at its first digit, so "Foo OS 9.1" becomes "9.1"; with no
		// digit, IndexOfAny returns -1 and Substring throws.
		operativeS = operativeS.Substring (operativeS.IndexOfAny (new char[] {'1','2','3','4','5','6','7','8','9','0'}));
		doStartSession();

		if(AutoLogDeviceInfo){
			doLogEvent("DeviceType","Stats",SystemInfo.deviceType.ToString());
			doLogEvent("DeviceModel","Stats",SystemInfo.deviceModel);
			// Keeps the text before the last space, so "Foo OS 9.1" becomes "Foo OS"; a string
			// with no space gives -1 and Substring throws.
			doLogEvent("OS","Stats",SystemInfo.operatingSystem.Substring(0,SystemInfo.operatingSystem.LastIndexOf(' ')));
			doLogEvent("OSVersion","Stats",operativeS);
			doLogEvent("Memory","Stats",SystemInfo.systemMemorySize.ToString());
			doLogEvent("CPU","Stats",SystemInfo.processorType);
			doLogEvent("CPUCores","Stats",SystemInfo.processorCount.ToString());
			doLogEvent("GPU","Stats",SystemInfo.graphicsDeviceName);
			doLogEvent("GPUMemory","Stats",SystemInfo.graphicsMemorySize.ToString());
		}

		headers = new Dictionary<string, string>();
		headers.Add("User-Agent",agent);
	}

	/// <summary>
	/// Each pause closes the session and each resume opens a new one, so backgrounding splits play
	/// into separate sessions.
	/// </summary>
	void OnApplicationPause(bool paused){
		if(paused) {
			doEndSession();
		}else{
			doStartSession();
		}
	}

	void OnApplicationQuit(){
		doEndSession();
	}

	/*
		start a google analytics session
	*/
	public static void StartSession() {
		if (instance) {
			instance.doStartSession();
		}
	}

	void doStartSession(){
		// qt=2500 reports the hit as queued for 2500 ms, and z is a random cache buster; appName
		// and clientID are URL-escaped, while propertyID, bundleID and appVersion are sent as they
		// are.
		string postData = ("v=1&ul="+lang+"&t=event&sr="+screenRes+"&an="+WWW.EscapeURL(appName)+"&tid="+propertyID+"&aid="+bundleID+
		                   "&cid="+WWW.EscapeURL(clientID)+"&av="+appVersion+"&ec=Session&ea=SessionStart&sc=start&qt=2500"+agent+"&z="+(int)(Random.value*10000000));

		new WWW(url, Encoding.UTF8.GetBytes(postData), headers);
	}

	/*
		end a google analytics session
	*/
	public static void EndSession() {
		if (instance) {
			instance.doEndSession();
		}
	}

	void doEndSession(){
		string postData = ("v=1&ul="+lang+"&t=event&sr="+screenRes+"&an="+WWW.EscapeURL(appName)+"&tid="+propertyID+"&aid="+bundleID+
		                   "&cid="+WWW.EscapeURL(clientID)+"&av="+appVersion+"&ec=Session&ea=SessionEnd&sc=end&qt=2500"+agent+"&z="+(int)(Random.value*10000000));

		new WWW(url, Encoding.UTF8.GetBytes(postData), headers);
	}

	/*
		log a screen view
	*/
	public static void LogScreen(string title) {
		if (instance) {
			instance.doLogScreen(title);
		}
	}

	void doLogScreen(string title){
		// The escaped title is sent as cd, the screen name of the screenview hit.
		title = WWW.EscapeURL(title);
		string postData = ("v=1&ul="+lang+"&t=screenview&sr="+screenRes+"&an="+WWW.EscapeURL(appName)+"&tid="+propertyID+"&aid="+bundleID+
		                   "&cid="+WWW.EscapeURL(clientID)+"&av="+appVersion+"&cd="+title +"&qt=2500"+agent+"&z="+(int)(Random.value*10000000));

		new WWW(url, Encoding.UTF8.GetBytes(postData), headers);
	}

	/*
		log an event. category and label are optional
	*/
	public static void LogEvent(string action, string category = "", string label = "") {
		if (instance) {
			instance.doLogEvent(action, category, label);
		}
	}

	void doLogEvent(string action, string category, string label){
		action = WWW.EscapeURL(action);

		// Empty category or label stay empty strings and add nothing, while non-empty ones are
		// turned into their own ec/el fragments; a null value would throw on Length.
		if (category.Length>0) category = "&ec=" + WWW.EscapeURL(category);
		if (label.Length>0) label = "&el=" + WWW.EscapeURL(label);

		string postData = ("v=1&ul="+lang+"&t=event&sr="+screenRes+"&an="+WWW.EscapeURL(appName)+"&tid="+propertyID+"&aid="+bundleID+
		                   "&cid="+WWW.EscapeURL(clientID)+"&av="+appVersion+"&ea="+action+category+label +"&qt=2500"+agent+"&z="+(int)(Random.value*10000000));

		new WWW(url, Encoding.UTF8.GetBytes(postData), headers);
	}

	/*
		log an ecommerce transaction		
	*/
	public static void LogTransaction(string id, float revenue = -1, string currency = "", string affiliation = "", string item = "", int quantity = 0){
		if (instance) {
			instance.doLogTransaction(id,revenue,currency,affiliation,item,quantity);
		}
	}

	void doLogTransaction(string id, float revenue, string currency, string affiliation, string item, int quantity){
		string postData = "";

		id = WWW.EscapeURL(id);
		// postData first holds only the optional revenue fragment (revenue 4.99 gives "&tr=4.99"),
		// and is then overwritten with the full body. Any negative revenue, including the default
		// -1, leaves tr out.
		if (revenue>=0) postData = "&tr=" + revenue;
		if (currency.Length>0) currency = "&cu=" + WWW.EscapeURL(currency);
		if (affiliation.Length>0) affiliation = "&ta=" + WWW.EscapeURL(affiliation);

		postData = ("v=1&ul="+lang+"&t=transaction&sr="+screenRes+"&an="+WWW.EscapeURL(appName)+"&tid="+propertyID+"&aid="+bundleID+
		            "&cid="+WWW.EscapeURL(clientID)+"&av="+appVersion+"&ti="+id+postData+currency+affiliation +"&qt=2500"+agent+"&z="+(int)(Random.value*10000000));

		new WWW(url, Encoding.UTF8.GetBytes(postData), headers);

		// A non-empty item sends a second, item hit with the same escaped transaction id; the
		// default quantity 0 still sends iq=0, and only a negative quantity leaves iq out.
		if (item.Length>0) {
			string quantityString = "";

			item = WWW.EscapeURL(item);
			if (quantity>=0) quantityString = "&iq=" + quantity;

		postData = ("v=1&ul="+lang+"&t=item&sr="+screenRes+"&an="+WWW.EscapeURL(appName)+"&tid="+propertyID+"&aid="+bundleID+
		            "&cid="+WWW.EscapeURL(clientID)+"&av="+appVersion+"&ti="+id+"&in="+item+quantityString +"&qt=2500"+agent+"&z="+(int)(Random.value*10000000));

		new WWW(url, Encoding.UTF8.GetBytes(postData), headers);
		}
	}

	/*
		log a social interaction. target is optional
	*/
	public static void LogSocial(string network, string action, string target) {
		if (instance) {
			instance.doLogSocial(network, action, target);
		}
	}

	void doLogSocial(string network, string action, string target){
		network = WWW.EscapeURL(network);
		action = WWW.EscapeURL(action);
		// Unlike the optional event fields, target is always sent as st, even when it is empty.
		target = WWW.EscapeURL(target)	;

		string postData = ("v=1&ul="+lang+"&t=social&sr="+screenRes+"&an="+WWW.EscapeURL(appName)+"&tid="+propertyID+"&aid="+bundleID+
		                   "&cid="+WWW.EscapeURL(clientID)+"&av="+appVersion+"&sn="+network+"&sa="+action+"&st="+target +"&qt=2500"+agent+"&z="+(int)(Random.value*10000000));

		new WWW(url, Encoding.UTF8.GetBytes(postData), headers);
	}
}
