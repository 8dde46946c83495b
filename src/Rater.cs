/*
 * A persistent singleton that asks for a rating through a native Android dialog. Start reads
 * playerHasCards and a dontRate flag. If the player has not opted out and playerHasCards mod 6 is
 * 4, it schedules AskRating three seconds later. AskRating shows the dialog at most once per card
 * count by recording rateAskedAt, passing this object's name and "OnRateGame" as the reply target.
 * OnRateGame sets dontRate for "never" and "yes", and for "yes" also opens the store page a second
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rater : MonoBehaviour
{

    static Rater instance;

    int playerHasCards;

    void Awake()
    {
        // A Rater loaded by a later scene destroys itself, so only the first survives.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        playerHasCards = EncryptedPlayerPrefs.GetInt("playerHasCards");

        bool dontRate = EncryptedPlayerPrefs.GetInt("dontRate", 0) != 0;

        // Counts 4, 10, 16 and so on qualify.
        if (!dontRate && playerHasCards % 6 == 4)
        {
            Invoke("AskRating", 3f);
        }
    }

    void AskRating()
    {
        int rateAskedAt = EncryptedPlayerPrefs.GetInt("rateAskedAt", 0);
        // Keeps the same count from asking twice, e.g. after a restart.
        if (rateAskedAt != playerHasCards )
        {
            Rater.ShowAskRateApp("Mafia Rush", Localizer.Instance.AskRateApp(), name, "OnRateGame");

            EncryptedPlayerPrefs.SetInt("rateAskedAt", playerHasCards);
        }
    }

    void OnRateGame(string selected)
    {
        Debug.Log(selected);
        // ToLower makes the match case-insensitive; unknown values change nothing.
        switch (selected.ToLower())
        {
            case "never":
                EncryptedPlayerPrefs.SetInt("dontRate", 1);
                break;

            // Agreed to rate, open the review page
            case "yes":
                EncryptedPlayerPrefs.SetInt("dontRate", 1);
                Invoke("RateIt", 1f);
                break;

            // Not now
            case "no":

                break;
        }
    }

    void RateIt(){
        Debug.Log ("open url");
		Debug.Log ("open url2 ");
		Application.OpenURL("market://details?id=com.example.mafiarushtm");
	}
	
	/// <summary>
	/// Static because runOnUiThread takes no arguments; ShowAskRateApp stores them here first.
	/// </summary>
	static string stitle;
    static string stext;
    static string sobj;
    static string scallback;

    public static void ShowAskRateApp(string title,string text,string obj,string callback)
    {
        stitle = title;
        stext = text;
        sobj = obj;
        scallback = callback;
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // The dialog is created on Android's UI thread through the current activity.
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiThread));
    }

    static void runOnUiThread()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.mafia.rateapp.AppRater")) {
		    // Passes the title and text along with three localized button labels and the reply
		    // target.
		    jc.CallStatic("ShowRateDialog",stitle,stext,Localizer.Instance.RateApp(),Localizer.Instance.RemindLater(),Localizer.Instance.NoRate(),sobj,scallback);
		}
	}
	
    static Dictionary<string, int> cv;
	
}
