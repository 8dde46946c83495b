/*
 * Controls a shop screen with VIP and daily-gift panels, and every toggle plays the "day_buy"
 * sound. Start saves the current day of year under "dailyGiftTime" when no value exists yet. Every
 * frame, checkDaily syncs the daily-gift button with the saved "buyDailyGift" state.
 */
using UnityEngine;

public class GetMoreShop : MonoBehaviour {
	public GameObject vip;
	public GameObject day;
	public GameObject m_dayBtn;
	// Use this for initialization
	void Start () {
        Debug.LogError("getmore start ");
		string today = System.DateTime.Now.DayOfYear.ToString();
        string dailyGift = EncryptedPlayerPrefs.GetString("dailyGiftTime", string.Empty);
        // The day is written only when the key is absent, so later starts keep the first recorded
        // day.
        if (dailyGift == string.Empty)
        {
            EncryptedPlayerPrefs.SetString("dailyGiftTime", today);
        }
       
        Debug.LogError(today);
	}
	
	// Update is called once per frame
	void Update () {
	    
	    checkDaily();
	}

    public void ShowVip() {
		MusicPlay.getInstance().setAudioSourceVol("day_buy", 0, 1);
        vip.SetActive(true);
    }

    public void HideVip() {
		MusicPlay.getInstance().setAudioSourceVol("day_buy", 0, 1);
        vip.SetActive(false);
    }

    public void ShowDay() {
		MusicPlay.getInstance().setAudioSourceVol("day_buy", 0, 1);
        day.SetActive(true);
    }

    public void HideDay() {
		MusicPlay.getInstance().setAudioSourceVol("day_buy", 0, 1);
        day.SetActive(false);
    }

    public void checkDaily()
    {
        // The default is 1, so the button stays shown until something saves 0.
        int _dayBtnState = EncryptedPlayerPrefs.GetInt("buyDailyGift", 1);
        if (_dayBtnState == 0)
        {
            // The active checks make the hide, and its HideDay sound, happen once per state change
            // rather than every frame.
            if (m_dayBtn.active)
            {
                m_dayBtn.active = false;
                HideDay();
            }
        }
        else
        {
            if (!m_dayBtn.active)
            {
                m_dayBtn.active = true;
            }
        }
    }


}
