/*
 * Runs a shop carousel of suit icons with one buy/equip button whose texture and action follow the
 * suit at the centre. Start picks localized button textures and scales the layout. It builds the
 * icon list once and reads the equipped suit id and money from EncryptedPlayerPrefs. Each Update
 * adds the touch drag to scrollValue and lays out six icons around center. It takes the icon
 * nearest the middle as selectedSuit, runs the tapped button as equip, buy or a move to another
 * screen, and eases scrollValue to the nearest slot while no finger is down.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicBall : MonoBehaviour
{
    /// <summary>
    /// Also the lowest alpha an icon can fade to in Update, so no shown icon becomes fully
    /// transparent.
    /// </summary>
    private const float scalestep = 0.025f;

    /// <summary>
    /// One button for all three states; Update swaps its texture every frame.
    /// </summary>
    public GUITexture buyButton;
    /// <summary>
    /// Defaults; Start replaces these four with the set for the active locale.
    /// </summary>
    public Texture buy;
	public Texture buylocked;	
	public Texture equip;
	public Texture equiped;
    public Texture2D buyjp;
    public Texture2D buyko;
    public Texture2D buytw;
    public Texture2D buyru;

    public Texture2D buylockedjp;
    public Texture2D buylockedko;
    public Texture2D buylockedtw;
    public Texture2D buylockedru;

    public Texture2D equipjp;
    public Texture2D equipko;
    public Texture2D equiptw;
    public Texture2D equipru;

    public Texture2D equipedjp;
    public Texture2D equipedko;
    public Texture2D equipedtw;
    public Texture2D equipedru;

	public static MagicBall instance;
	
	/// <summary>
	/// Scroll units between neighbouring slots; when scrollValue is a multiple of this, an icon
	/// sits exactly at the centre.
	/// </summary>
	public float distance = 0.085f;
	public float roulletSpeed;
	public float scrollLenght;
	public float scrollValue;
	public float scrollSpeed;
	public int showoffset;
	public float caruselSize;
	public Vector2 gunIconSize;
	public Rect tapRect;
	public Transform center;
	
	public int totalIcons;
	public UnityEngine.UI.Text add_gun_text;

	public GameObject tab_rect;

	private List<SuitIcon> suits;
	private Suit selectedSuit;
	private SuitsController suitsController;
	private string equipedSuit;
	private int totalMoney;
	/// <summary>
	/// Index of the equipped suit, added to the slot index in Update. At scrollValue 0, first is 0,
	/// slot 2 has m = 2 and picks index (2 - 2) + ofsset, so the equipped suit starts centred.
	/// </summary>
	private int ofsset;
	
	private float alpha;
	private float _percent;
	
	private Vector2 lastPosition;
	private bool backButtonDown;
	
	
    void Awake()
    {
        instance = this;
    }
	
	
	// Initialize Arsenal variables
	public void Start(){
		
		// Restores the centred position that Update saves, or 0 on first run.
		scrollValue = EncryptedPlayerPrefs.GetFloat("lastByClose", 0f);
		
		// The blocks are not exclusive; if several flags are set, the last matching block wins
		// because each overwrites all four textures.
		if (Localizer.Instance.isjp)
        {
            buy = buyjp;
            equip = equipjp;
            buylocked = buylockedjp;
            equiped = equipedjp;
        }
        if (Localizer.Instance.isko)
        {
            buy = buyko;
            equip = equipko;
            buylocked = buylockedko;
            equiped = equipedko;
        }
        if (Localizer.Instance.istw)
        {
            buy = buytw;
            equip = equiptw;
            buylocked = buylockedtw;
            equiped = equipedtw;
        }
        if (Localizer.Instance.isrus)
        {
            buy = buyru;
            equip = equipru;
            buylocked = buylockedru;
            equiped = equipedru;
        }
        
                
		// Factor against a 480-pixel-wide layout, e.g. width 960 gives 2; AdjustResolution
		// multiplies the button inset by it.
		_percent = Screen.width/480f;
        
        AdjustResolution(buyButton);
        
		suitsController = SuitsController.instance;

		// GenerateIcons multiplies gunIconSize and tapRect in place, so this guard keeps that
		// scaling from being applied twice.
		if( suits == null ) { GenerateIcons(); }
        
		equipedSuit  = EncryptedPlayerPrefs.GetString("Suit");
		
		totalMoney = EncryptedPlayerPrefs.GetInt("playerMoney");
		
		// Cuts the inspector speed to a fifth before TapControll multiplies touch deltas by it.
		scrollSpeed *= 0.2f;
				
		// If no suit id matches the saved one, ofsset keeps its previous value, 0 on a fresh
		// component.
		for( int k = 0; k < suitsController.suits.Length; k++ ) {
			if( suitsController.suits[k].id == equipedSuit ) {
				ofsset = k;
				break;
			}
		}		
	}

	
	// Generate all entries for Arsenal scroller
	private void GenerateIcons() {
		
		// Icon size follows a 640-pixel-tall layout.
		gunIconSize *= Screen.height/640f;
		
		float newWidth = 0f;
		
		// Uses the smaller of the two ratios against an 800x480 layout, so tapRect keeps its shape
		// and fits; 1600x720 gives 2 against 1.5, so 1.5 is used.
		if ((Screen.width / 800f) > (Screen.height / 480f))
        {
            newWidth = Screen.height / 480f;
        }
        else
        {
            newWidth = Screen.width / 800f;
        }
		
		tapRect = new Rect(tapRect.x * newWidth, tapRect.y * newWidth,tapRect.width * newWidth, tapRect.height * newWidth);
		
		int k = 0;
		
		suits = new List<SuitIcon>();
		
		// Two icons per suit; suitIndex wraps l over the suit array, so entries l and l +
		// suits.Length show the same suit.
		totalIcons = suitsController.suits.Length * 2;
		
		for( int l = 0; l < totalIcons; l++) {
			
			int suitIndex = (int)Mathf.Repeat( l, suitsController.suits.Length);
			
			GameObject icon = new GameObject("icon" + suitsController.suits[suitIndex].id);
			
            SuitIcon suitIcon = icon.AddComponent<SuitIcon>();
			
			float f = scrollValue - scalestep * k; Vector3 vector3 = new Vector3( f, f, 0); 
			
			// Hidden until Update gives the visible icons their real scale.
			icon.transform.localScale = Vector3.zero; 
			
            icon.layer = 14; // set layer for Gameobject
			
            suitIcon.suit = suitsController.suits[suitIndex];
			
            GUITexture gunIcon = icon.AddComponent<GUITexture>();
			
            gunIcon.texture = suitIcon.suit.Icon;
			
            // Centres the texture on the object's position.
            gunIcon.pixelInset = new Rect(-gunIconSize.x / 2, -gunIconSize.y / 2, gunIconSize.x, gunIconSize.y);
			
			
            suits.Add(suitIcon);
			
			k++;
		}

	}

	
	void Update () {
		
		TapControll();
		
		// Half of scrollLenght bounds each icon's offset, so icons past it stay at the edge.
		float clamp = scrollLenght * 0.5f;
		
		// All icons are hidden first and only the six slots below are shown again.
		foreach( SuitIcon suitIcon in suits ) {
			suitIcon.GetComponent<GUITexture>().enabled = false;
		}
		
		int viewIcon = 5;
		float halfView = (distance * viewIcon) * 0.5f;
		
		// first..last covers six slot indices. With scrollValue 0.2 and distance 0.085, last is 2
		// + 5 = 7 and first is 2.
		int last = (int)(scrollValue / distance) + viewIcon;
		int first = last - viewIcon;
		
		// The int cast truncates toward zero, so for negative scroll both bounds shift down by one
		// to act as a floor.
		if( scrollValue < 0 ) {
			first--;
			last--;
		}
		
		int count = suits.Count;
		
		int slot = 0;
		
		for( int m = first; m <= last; m++ ) {
			
			// Mathf.Repeat wraps m, including negative m, into 0..count-1; the -2 makes slot 2,
			// the centre slot, land on index ofsset.
			SuitIcon _suitIcon = suits[(int)Mathf.Repeat((m - 2) + ofsset,count)];
			_suitIcon.GetComponent<GUITexture>().enabled = true;		
			
			// phase is how far scrollValue is past the last slot boundary; subtracting it slides
			// icons smoothly between slots.
			float phase = Mathf.Repeat( scrollValue, distance);
			// With distance 0.085, halfView is 0.2125, so offset is 0.085 * slot - 0.17 and slot 2
			// sits at 0 before phase is removed.
			float offset = (distance * slot - halfView) + (distance * 0.5f);
			offset = Mathf.Clamp(offset - phase,-clamp,clamp);
			float _x = center.position.x - (offset * caruselSize);
			
			int _z = offset > 0.05f ? -slot : slot;
			Vector3 position = new Vector3(_x, center.position.y, center.position.z + _z);
			
			_suitIcon.transform.position = position;

			// PingPong returns |offset| here because offset is clamped to ±clamp, so scale is 0 at
			// the centre and grows more negative farther out. At |offset| 0.085 it is about
			// -0.102, giving alpha 0.7 - 0.41 ≈ 0.29.
			float scale = Mathf.SmoothStep(0,-5,Mathf.PingPong(offset,clamp));
			Vector3 scaleVector = new Vector3( scale, scale * 1.5f, 0);
			_suitIcon.transform.localScale = scaleVector;
			
			float size = Mathf.Abs(scale);
			Color _c = _suitIcon.GetComponent<GUITexture>().color;
			
			_c.a = Mathf.Clamp(0.7f - (size * 4f),scalestep,1f);
			_suitIcon.GetComponent<GUITexture>().color = _c;
			// The icon within ±0.05 of the centre becomes selectedSuit and its scroll value is
			// saved for Start. If none is that close this frame, the previous selection stays.
			if( offset > -0.05f && offset < 0.05f ) {
				selectedSuit = _suitIcon.suit;
				EncryptedPlayerPrefs.SetFloat("lastByClose", scrollValue);
			}
			
			slot++;
		}
		
        Debug.Log ("cur suit id = " + selectedSuit.id);
		// The suit with id "Default" counts as owned without a purchase.
		if( selectedSuit.purchased || selectedSuit.id == "Default" ) {
           
			buyButton.texture = equip;
			
			if( CheckButtonTouch(buyButton,Input.mousePosition) ) {
				MusicPlay.getInstance().setAudioSourceVol("_Shop",0,1);
		
				EquipSuit(selectedSuit);
			}
			
			// Checked after the tap, so a suit equipped this frame already shows the equipped
			// texture.
			if( equipedSuit == selectedSuit.id ) {
				buyButton.texture = equiped;
			}
			
		} else if( totalMoney >=  selectedSuit.price ) {
			
			buyButton.texture = buy;
			
			if( CheckButtonTouch(buyButton,Input.mousePosition) ) {
				MusicPlay.getInstance().setAudioSourceVol("_Shop",0,1);			

				BuySuit(selectedSuit);
				
			}

		} else {
			
			buyButton.texture = buylocked;

			if( CheckButtonTouch(buyButton,Input.mousePosition) ) {
				MusicPlay.getInstance().setAudioSourceVol("_Shop", 0, 1);

				// With too little money, a tap fades out to the screen opened by
				// GameManager.InAPScreen and sets the money tip flag.
				Darkness.instance.FadeOut(new Callback(GameManager.InAPScreen), 0f);

				GetMoreScreen.m_showMoneyTip = true;
			}
			
		}
		
		// Fills the label with the selected suit's four stat values in this order.
		add_gun_text.text = string.Format("射速+{0}  伤害+{1}  生命+{2}  跑动+{3}",  selectedSuit.shot_speed,  selectedSuit.hurt, selectedSuit.health, selectedSuit.run);
		
		// Rounds to the nearest slot, with halves away from zero. For 0.2: (0.2 + 0.0425) / 0.085
		// ≈ 2.85 truncates to 2, giving a target of 0.17.
		int nearest = 0;
		if( scrollValue < 0f ) {
			nearest = (int)((scrollValue - (distance * 0.5f)) / distance);
		} else {
			nearest = (int)((scrollValue + (distance * 0.5f)) / distance);
		}
		
		// Snapping waits until no finger is down so it doesn't fight a drag; Lerp by deltaTime * 4
		// eases part of the way each frame.
		if( Input.touchCount == 0 ) {
			scrollValue = Mathf.Lerp( scrollValue, nearest * distance, Time.deltaTime * 4f);
		}
		
	}
	
	
	// Equip Suit
	private void EquipSuit( Suit suit ) {
	
		// Updating the field makes the next Update show the equipped texture; the four stats are
		// stored for other code to read.
		equipedSuit = suit.id;
		
		EncryptedPlayerPrefs.SetString("Suit",suit.id);
		EncryptedPlayerPrefs.SetInt("Suit_playerPower", suit.shot_speed);
		EncryptedPlayerPrefs.SetInt("Suit_playerUron",suit.hurt);
		EncryptedPlayerPrefs.SetInt("Suit_playerHealth",suit.health);
		EncryptedPlayerPrefs.SetInt("Suit_playerSpeed",suit.run);
		
		
	}
	
	
	// Change resolution
	void AdjustResolution( GUITexture obj ) {
        // Scales x, y, width and height by _percent in place, so each call compounds on the
        // current inset.
        obj.pixelInset = new Rect( obj.pixelInset.x * _percent, obj.pixelInset.y * _percent, obj.pixelInset.width * _percent, obj.pixelInset.height * _percent);

	}
	
	
	// Buy suit
	void BuySuit( Suit suit ) {
		
		// Funds are checked again here even though Update only calls this when money suffices.
		if( totalMoney < suit.price ) { return;}
			
		// The purchase flag is stored under the suit's own id, and purchased is set in memory so
		// the next Update offers equip.
		EncryptedPlayerPrefs.SetInt(suit.id,1);
        suit.purchased = true;
        totalMoney -= Mathf.Abs(suit.price);
		EncryptedPlayerPrefs.SetInt("playerMoney",totalMoney);
        Umeng.GA.Buy("Suit-" + suit.id, 1, suit.price);
	}
	
	
	// Touch controll for Arsenal
	private void TapControll() {
        // Only the first touch counts, and only while it is inside tapRect; its horizontal
        // movement is added to scrollValue.
        if (Input.touchCount != 0)
        {
            Touch touch = Input.GetTouch(0);
            Debug.Log("magicball TapControll");
            RectTransform rt = tab_rect.GetComponent<RectTransform>();
            Debug.Log("magicball TapControll, " + rt.rect.ToString());
            Debug.Log("magicball touch.position, " + touch.position.ToString());
            Vector2 scrPos = touch.position;
            Debug.Log("x=" + scrPos.x + "y=" + scrPos.y);
            if (tapRect.Contains(scrPos))
            {
                scrollValue += touch.deltaPosition.x * scrollSpeed;
            }
        }
		
	}

    bool CheckButtonTouch(GUITexture button, Vector3 touchPos)
    {   
        // Acts only on the frame the mouse button goes down.
        if (Input.GetMouseButtonDown(0) == false)
            return false;
        if (backButtonDown == false)
        {
            // backButtonDown latches on a hit and OnTouched clears it after 0.3 s. Until then,
            // further taps on the button in any of its states return false.
            backButtonDown = button.HitTest(touchPos);
            if (backButtonDown)
            {
                this.Invoke("OnTouched", 0.3f);
                this.StartCoroutine(MainMenu.TapZoomIN(button, 30, null));
                return true;
            }
        }
            return false;
    }

    private void OnTouched()
    {
        // Releases the tap latch set in CheckButtonTouch and clears MainMenu.hudTouched.
        backButtonDown = false;
        MainMenu.hudTouched = false;
    }
}
