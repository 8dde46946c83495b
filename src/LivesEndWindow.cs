/*
 * Shows a countdown to the next life while the player is out of lives, and offers to restore lives
 * for in-game money. Start subscribes OnBuy to the "BUY_PACK" event and runs UpdateTime once a
 * second. UpdateTime re-reads the wait from LifeTimeController and calls OnTimeOut once the wait
 * reaches zero. OnDestroy cancels the ticks and unsubscribes. The static isActive flag tracks
 * whether the window is showing, and ins points to the most recently awakened window.
 */
using UnityEngine;
public sealed class LivesEndWindow : MonoBehaviour
{
	public static bool isActive = false;
	public Button  m_closeButton;
	public Button  m_buyButton;
	string livePackSKU = "com.zalroro.mafiarush.livepack";
	public static LivesEndWindow ins;
	
	public UnityEngine.UI.Text timeDisplay;
	bool billinAvailabe = false;
	bool updatingPrice = false;
	string  payLoadString;
	
	public void Show()
	{
		gameObject.SetActive(true);
		isActive = true;
	}
	
	int leftTime;
	OnePF.Inventory gotInventory;
	
	void Awake()
	{
		ins = this;
	}

	void Start()
	{
		Debug.Log(transform.gameObject);
		isActive = true;

		GetMoreScreen.GenerateUniqueID();
		EventManager.AddListener("BUY_PACK", new EventHandler(OnBuy));
		leftTime = LifeTimeController.TimeToWait();
		UpdateTime();
		// The first repeat comes after one second and then every second; the call just above fills
		// the label at once.
		InvokeRepeating("UpdateTime", 1, 1);
		
		
	}

	void Update()
	{
	}
	
	void UpdateTime()
	{
		leftTime = LifeTimeController.TimeToWait();
		Debug.Log("leftTime is =!"+leftTime);
		// Splits the seconds into zero-padded minutes and seconds, e.g. 125 gives min 2, sec 5 and
		// "00:02:05"; the hours field is always "00".
		int min = leftTime / 60;
		int sec = leftTime - min * 60;
		string minStr = min < 10 ? "0" + min : min.ToString();
		string secStr = sec < 10 ? "0" + sec : sec.ToString();
		timeDisplay.text = string.Format("00:{0}:{1}", minStr, secStr);
		
		// This runs on every tick while the wait stays at or below zero, not only once.
		if(leftTime <= 0)
			OnTimeOut();
	}
	
	private void billingSupportedEvent() {
		billinAvailabe = true;
		Debug.Log("Billing is Supported!");
		string[] skus = {this.livePackSKU};
		updatingPrice = true;
		OnePF.OpenIAB.queryInventory(skus);
	}
	

	private void DisableAdMob()
	{
	}

	private void queryInventoryFailedEvent(string msg) {
		Debug.Log("queryInventoryFailedEvent: "+msg);
	}
	
	private void billingNotSupportedEvent(string msg) {
		billinAvailabe = false;
		Debug.Log("Billing is NOT Supported! " + msg);
	}
	
	private void purchaseSucceededEvent(OnePF.Purchase purchase) {
		Debug.Log("purchaseSucceededEvent: " + purchase.Sku);
		if(!purchase.OrderId.Contains("12999763169054705758"))
		{
			PlayerPrefs.SetInt("admobstate", 0);
		}
		else
		{
			billingSupportedEvent();
		}
	}
	
	private void purchaseCancelledEvent(string productId) {
		Debug.Log("purchaseCancelledEvent: " + productId);
		GoogleAnalytics.LogEvent("Purchase cancelled", "InApp", productId);
	}
	
	private void purchaseFailedEvent(int id, string productId) {
		Debug.Log("purchaseFailedEvent: " + productId);
		GoogleAnalytics.LogEvent("Purchase failed", "InApp", productId);
	}
	
	/// <summary>
	/// Costs 10000 stored money, but the test is strictly greater, so a balance of exactly 10000
	/// goes to the store instead; a balance of 15000 leaves 5000, restores lives and closes the
	/// window.
	/// </summary>
	public void OnBuy()
	{
		int money = EncryptedPlayerPrefs.GetInt("playerMoney");
		if(money > 10000)
		{
			money -= 10000;
			Debug.Log("time out OnBuy");
			EncryptedPlayerPrefs.SetInt("playerMoney", money);
			GoogleAnalytics.LogEvent("Buy Lives Pack", "Live System", "udid: " + EncryptedPlayerPrefs.GetString("uniqueID") + "has money: " + EncryptedPlayerPrefs.GetInt("playerMoney"));
			LifeTimeController.RestoreLives();
			Hide();
		}
		else
		{
			Darkness.instance.FadeOut(new Callback(GameManager.InAPScreen), 0f);
            GetMoreScreen.m_showMoneyTip = true;
		}
		
	}
	
	void OnTimeOut()
	{
		Debug.Log("time out");
		LifeTimeController.CheckLifes();
	}
	
	public void Hide()
	{
		isActive = false;
		gameObject.SetActive(false);
		if(SelectLevelScreen.m_selectScreen != null)
		{
			SelectLevelScreen.m_selectScreen.RefreshLives();
			SelectLevelScreen.m_selectScreen.ShowSelectMode();
		}
	}
	
	void OnApplicationPause(bool paused)
	{
		// Re-reads the wait when the app resumes; the label catches up on the next tick.
		if(!paused)
			leftTime = LifeTimeController.TimeToWait();
	}
	
	void OnDestroy()
	{
		CancelInvoke();
		isActive = false;
		
		EventManager.RemoveListener("BUY_PACK", new EventHandler(OnBuy));
	}
}
