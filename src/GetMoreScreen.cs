/*
 * Runs the in-app shop screen: it shows the player's money, wires the Back and BUY events and, on
 * Android, handles purchases through OpenIAB. Start registers the listeners and indexes every
 * InappButton by id. It then waits one second, subscribes to the billing events and initialises
 * the store. When billing is supported, an inventory query fills the price labels and turns each
 * still-owned purchase into rewards through OnPurchase, once its payload and order id pass. OnBuy
 * starts a purchase with a fresh payload token saved for that check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OnePF;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using Random = UnityEngine.Random;


public class GetMoreScreen : MonoBehaviour
{	
	public bool Release;

	/// <summary>
	/// Static so other scripts can read it; Awake sets it to the inverse of the inspector Release
	/// flag.
	/// </summary>
	public static bool isTest = true;

	//---------------------------------------------------
	//Google play
	public static string license_key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

	
	//---------------------------------------------------
	
	public InappButton[] allItems;	

	public GUITexture xpfill, background, chel;
	
	public GUIText moneyText;
	public Font smalretina;
	
	private bool billinAvailabe = false;
	
	private string buying_id;
	private string buying_android_id;
	
	private Darkness darkness;	

	private bool updatingPrice = false;

	/// <summary>
	/// Maps each InappButton id to its GameObject. Filled in Start and read by OnPurchase and
	/// SetActiveButtons.
	/// </summary>
	Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();

	public UnityEngine.UI.Image m_moneyBuyTip;
	/// <summary>
	/// Static flag, checked in Start, that shows the money tip image.
	/// </summary>
	public static bool m_showMoneyTip = false;
	
	public void OnBack()
	{
		MusicPlay.getInstance().setAudioSourceVol("day_buy", 0, 1);
        Darkness.instance.FadeOut(new Callback(GameManager.PreviouseLevel));
	
	}
	
	void Awake(){
		// Clears the EventManager listeners before Start adds this screen's own.
		isTest = !Release;
		billinAvailabe = false;
		EventManager.ClearManager();
        
	}
   
    public static void GenerateUniqueID()
    {
        // Creates the id only once; a stored value is kept.
        if (EncryptedPlayerPrefs.GetString("uniqueID", string.Empty) == string.Empty)
        {
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            byte[] u = new byte[12];
            rng.GetBytes(u);
            // BitConverter.ToString writes two hex digits per byte, separated by dashes. With the
            // dashes removed, 12 bytes become a 24-character string.
            string uniqueID = BitConverter.ToString(u).Replace("-", string.Empty);
            EncryptedPlayerPrefs.SetString("uniqueID", uniqueID);
        }
    }
	
    IEnumerator Start()
    {
        GenerateUniqueID();
        darkness = Darkness.instance;
        if (m_showMoneyTip)
            m_moneyBuyTip.gameObject.SetActive(true);
        // Fixed insets apply to two specific screen widths; other sizes keep the insets already
        // set on the objects.
        if (Screen.width == 960){
            chel.pixelInset = new Rect(0, 0, 512, 512);
            background.pixelInset = new Rect(0, 0, 1024, 1024);
        }
        if (Screen.width == 1024){
            chel.pixelInset = new Rect(0, 0, 547, 560);
            background.pixelInset = new Rect(0, 0, 1094, 1230);
        }

		EventManager.AddListener("Back", new EventHandler(OnBack));	

        Darkness.instance.FadeIn();
		
		string itemsID = string.Empty;

        InappButton[] objexts = UnityEngine.Object.FindObjectsOfType(typeof(InappButton)) as InappButton[];
        foreach (InappButton item in objexts)
        {
            string id = item.id;
            itemsID += id + "|";
            // Dictionary.Add throws on a repeated key, so each InappButton in the scene needs a
            // distinct id.
            buttons.Add(id, item.gameObject);
        }

		// Drops the trailing | separator; with no buttons the string stays empty.
		if (itemsID.Length > 0){
			itemsID = itemsID.Remove(itemsID.Length - 1);
		}
        EventManager.AddListener("BUY", new EventHandler(OnBuy));

        // Store setup starts one second after the screen does.
        yield return new WaitForSeconds(1.0f);
        if (Application.platform == RuntimePlatform.Android)
        {
            OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
            OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
            OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;

            Options options = new Options();
            // Purchases are verified with the license key mapped to the Google store.
            options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
            options.storeKeys = new Dictionary<string, string>
            {
                {OpenIAB_Android.STORE_GOOGLE, license_key}
            };
            OpenIAB.enableDebugLogging(true);
            OpenIAB.init(options);
        }
    }

    #region


    private void purchaseFailedEvent(int responseCode, string message)
    {
        Debug.Log("purchaseFailedEvent: " + message);

        GoogleAnalytics.LogEvent("Purchase failed", "InApp", message);
    }
    private void OnDestroy()
    {
        EventManager.RemoveListener("BUY", new EventHandler(OnBuy));
        EventManager.RemoveListener("Back", new EventHandler(OnBack));

        if (Application.platform == RuntimePlatform.Android)
        {
            OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
            OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
            OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
            OpenIAB.unbindService();
        }
    }

    void billingSupportedEvent()
    {
        billinAvailabe = true;

        Debug.Log("Billing is Supported!");

        // Queries every item in allItems. updatingPrice stays true until the inventory answer
        // arrives.
        string[] names = new string[allItems.Length];

        for (int i = 0; i < allItems.Length; i++)
        {
            names[i] = allItems[i].itemId;
        }
        updatingPrice = true;
        OpenIAB.queryInventory(names);

    }




    OnePF.Inventory gotInventory;
    
    void queryInventorySucceededEvent(Inventory inventory)
    {
        gotInventory = inventory;
        foreach (Purchase purchase in inventory.GetAllPurchases())
        {
            // An owned SKU containing remove_ad only hides the remove-ads text and is not
            // consumed.
            if (purchase.Sku.Contains("remove_ad"))
            {
                if (purchase.PurchaseState == 0)
                {
                    DisableAdMob();
                }
            }

            else if (purchase.PurchaseState == 0) //если покупка не возвращена
            {
                payLoadString = EncryptedPlayerPrefs.GetString("payloadToken");
                // A purchase is granted only when its developer payload equals the token saved by
                // OnBuy and its order id contains the expected fragment. Otherwise only the
                // admobstate pref is reset.
                if (purchase.DeveloperPayload != payLoadString || !purchase.OrderId.Contains("12999763169054705758"))
                {
                    PlayerPrefs.SetInt("admobstate", 0);
                }
                else
                {
                    // Consumed before rewarding, so the same purchase is not returned by the next
                    // inventory query.
                    OpenIAB.consumeProduct(purchase);
                    OnPurchase(purchase); //выполняем покупку
                }
            }
        }

        foreach (InappButton button in allItems)
        {
            // The second GUIText on a button shows the store price; buttons with a single text are
            // left as they are.
            if (button.gameObject.GetComponentsInChildren<GUIText>().Length > 1)
            {
                button.gameObject.GetComponentsInChildren<GUIText>()[1].text = gotInventory.GetSkuDetails(button.itemId).Price;
            }
        }
        updatingPrice = false;
    }

    void queryInventoryFailedEvent(string message)
    {
        Debug.Log("queryInventoryFailedEvent: " + message);
    }

    void billingNotSupportedEvent(string reason)
    {
        billinAvailabe = false;
        Debug.Log("Billing is NOT Supported! " + reason);
    }

    void purchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase.Sku);
        // No reward is granted here. When the order id passes, the inventory is queried again, and
        // queryInventorySucceededEvent consumes and rewards the purchase.
        if (!purchase.OrderId.Contains("12999763169054705758"))
        {
            PlayerPrefs.SetInt("admobstate", 0);
            GoogleAnalytics.LogEvent("Purchase rejected " + buying_id, "Cheating in " + purchase.AppstoreName, " udid: " + EncryptedPlayerPrefs.GetString("uniqueID")
                                                                                                  + " orderid: " + purchase.OrderId);
        }
        else
            billingSupportedEvent();
    }
    
    void purchaseCancelledEvent(string productId)
    {
        Debug.Log("purchaseCancelledEvent: " + productId);
        GoogleAnalytics.LogEvent("Purchase cancelled", "InApp", productId);
    }
    #endregion

    void SetActiveButtons(bool _lock)
    {
        foreach (KeyValuePair<string, GameObject> button in buttons)
        {
            // Toggles both the GameObject and the first GUIText found under it.
            button.Value.active = _lock;
            button.Value.GetComponentInChildren<GUIText>().enabled = _lock;
        }
    }

    private void OnBuy()
    {
        if (!billinAvailabe)
            return;
        buying_id = InappButton.selectedItemId;
        buying_android_id = InappButton.selectedAndroidItemId;
        Debug.Log("Trying to buy item with id: " + buying_android_id);
        GoogleAnalytics.LogEvent("Trying to buy", "InApp", buying_id);
        byte[] nonce = new byte[4];
        new RNGCryptoServiceProvider().GetBytes(nonce);
        // The payload is the current Unix time followed by a random 32-bit number, with no
        // separator. It is stored so queryInventorySucceededEvent can match it against the
        // purchase.
        payLoadString = (SocialController.CurentUnixTime().ToString()+ BitConverter.ToUInt32(nonce, 0).ToString());
        EncryptedPlayerPrefs.SetString("payloadToken", payLoadString);
         OpenIAB.purchaseProduct(buying_android_id, payLoadString);
    }

    private string payLoadString;
    

    private void OnPurchase(Purchase purchase)
    {
       
		Debug.Log("purchased " + buying_id);

        // Looks up the button by the id saved in OnBuy, then picks rewards from substrings of that
        // button's GameObject name.
        string buttonName = buttons[buying_id].gameObject.name;
	
		EncryptedPlayerPrefs.SetInt("uniquePayingUser", 1);
		
		string whereSpent = "IAP";
		string purposeDetail = buying_id;
		string storeId = "Google Play Market";
        int level = EncryptedPlayerPrefs.GetInt("playerLevel");
        int coin = EncryptedPlayerPrefs.GetInt("playerMoney");
        int kub = EncryptedPlayerPrefs.GetInt("playerHasCards");
        

        DisableAdMob();
        if (buttonName.Contains("1000XP")) {
			whereSpent = "playerLevel, playerCash, numAces";
			purposeDetail = level + ", " + coin + ", " + kub;
			GoogleAnalytics.LogTransaction(purchase.OrderId, (float)2.99, "", storeId, "1000XP", 1);	
			AddXP(1000);

		}

		if (buttonName.Contains("5000XP")) {
			whereSpent = "playerLevel, playerCash, numAces";
			purposeDetail = level + ", " + coin + ", " + kub;
			GoogleAnalytics.LogTransaction(purchase.OrderId, (float)4.99, "", storeId, "5000XP", 1);
			AddXP(5000);
		}

		if (buttonName.Contains("3000")) {
			whereSpent = "playerLevel, playerCash, numAces";
			purposeDetail = level + ", " + (coin + 3000) + ", " + kub;
			GoogleAnalytics.LogTransaction(purchase.OrderId,(float)0.99, "", storeId, "$3000", 1);
			AddMoney(3000);
		}

		if (buttonName.Contains("10000")) {
			whereSpent = "playerLevel, playerCash, numAces";
			purposeDetail = level + ", " + (coin + 10000) + ", " + kub;
			GoogleAnalytics.LogTransaction(purchase.OrderId, (float)2.99, "", storeId, "$10000", 1);
			AddMoney(10000);
		}

		if (buttonName.Contains("20000")) {
			whereSpent = "playerLevel, playerCash, numAces";
			purposeDetail = level + ", " + (coin + 20000) + ", " + kub;
			GoogleAnalytics.LogTransaction(purchase.OrderId, (float)4.99, "", storeId, "$20000", 1);
			AddMoney(20000);
		}

		// A name containing 150000 also contains 50000, and the 15 check stops that pack from also
		// paying 50000.
		if (buttonName.Contains("50000") & !buttonName.Contains("15")) {
			whereSpent = "playerLevel, playerCash, numAces";
			purposeDetail = level + ", " + (coin + 50000) + ", " + kub;
			GoogleAnalytics.LogTransaction(purchase.OrderId, (float)7.99, "", storeId, "$50000", 1);
			AddMoney(50000);
		}

		if (buttonName.Contains("150000")) {
			whereSpent = "playerLevel, playerCash, numAces";
			purposeDetail = level + ", " + (coin + 150000) + ", " + kub;
			GoogleAnalytics.LogTransaction(purchase.OrderId, (float)14.99, "", storeId, "$150000", 1);
			AddMoney(150000);
		}
		
		if (buttonName.ToLower().Contains("admob")||buttonName.ToLower().Contains("remove_ad")){
            DisableAdMob();
          
        }
    }
    private void DisableAdMob()
    {
        GetMoreGUI.instance.DeactivateInfo();
    }
	private void AddXP(int exp){
		// Adds exp to both playerExp and playerGotExp. Game.gotExp gets the value read before the
		// addition, and the XP bar coroutine animates the change.
		int currentExp = EncryptedPlayerPrefs.GetInt("playerExp");
        
		EncryptedPlayerPrefs.SetInt("playerExp", currentExp + exp);
		int gotExp = EncryptedPlayerPrefs.GetInt("playerGotExp", 0);

		Game.gotExp = gotExp;
		EncryptedPlayerPrefs.SetInt("playerGotExp", gotExp + exp);
		SocialController.ShowPopup("Succesfull", "Transaction was succesfull. You've got " + exp + " xp");
		StartCoroutine(FillXpBar.instance.FillTheBar());
	}
	
	/// <summary>
	/// Static so other scripts can add money; the new total appears at the next UpdateMoney.
	/// </summary>
	public static void AddMoney(int money){
		int playerMoney = EncryptedPlayerPrefs.GetInt("playerMoney");
		EncryptedPlayerPrefs.SetInt("playerMoney", playerMoney + money);
	}
	
	void Update ()
	{
		// Money is re-read from storage every frame, so changes from AddMoney show without extra
		// calls.
		UpdateMoney();
		
		// Escape leaves the screen the same way as the Back event.
		if (Input.GetKeyDown(KeyCode.Escape)){				
			OnBack();
		}		
	}
	
	private void UpdateMoney(){
		int money =  EncryptedPlayerPrefs.GetInt("playerMoney");		
		moneyText.text =  Mathfx.ConvertMoney(money.ToString());
	}
	 
	private void LogFlurryEvent(string eventId){
	}
	
	private void LogFlurryEventWithParam(string eventId, string key, string val){
	}
}
