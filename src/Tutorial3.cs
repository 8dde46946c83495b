/*
 * Drives the opening robbery tutorial: a scripted truck arrival, typed dialogue and a return to
 * normal play once the player is free. Start picks the dialogue strings, scales the text box to
 * the screen and launches the Tutorial coroutine. That coroutine chains TextQueue calls, waiting
 * on the isPrinting and isTouched flags, which Update and TextQueue also set. After play begins,
 * the BagStolen and BagReturned events drive pulsing highlights, enemy activation, a final hint
 * and the completion record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Tutorial3 : MonoBehaviour {

	/// <summary>
	/// When set, Start only raises GameStarted and skips the whole tutorial setup.
	/// </summary>
	public bool ignoreTutorial;

	public Transform[] enemies;
	public PlayerController player;
	public PlayerWeaponController weapon;
	public ExtraWeaponsController playerWeapon;
	public Animation carAnimation;
	public float carspeed;
	public float kinospeed;
	public float pauseBeforeCar;
	public float pauseAfterCar;
	public GameObject kinoramka1;
	public GameObject kinoramka2;
	public GameObject[] joysticks;
	public GameObject grabloottext;
	public GameObject bequicktext;
	public Tutorial moveTutor;

	/// <summary>
	/// Set by Update on any new touch or key press; the coroutines clear it before waiting so that
	/// only a press made after that point counts.
	/// </summary>
	private bool isTouched;
	/// <summary>
	/// Flags the running dialogue sequence; Tutorial polls it to know when TextQueue has finished a
	/// line.
	/// </summary>
	private bool isStep1;
	private bool isStep2;

	public string message1 = "Grab as much loot as you can from the bank \n";
	public string message2 = "I'll wait here - but be quick the Cops will be on our tail soon";
	public string message3 = "Quick! We have time for 1 more, grab it now!";

	public string message1jp = "銀行からたくさん金を盗んで来い。	\n";
	public string message2jp = "俺はここで待っているが、警官もすぐに追ってくるぞ。";
	public string message3jp = "急げ！あと一つ盗ってこい。時間がないぞ！";

	public string message1ko = "은행에서 돈가방을 가져와.	\n";
	public string message2ko = "여기서 기다릴게-하지만 서둘러. 경찰이 곧 쫓아올 테니까.";
	public string message3ko = "서둘러! 한번 더 기회가 있으니 빨리 가!";

	public string message1tw = "想办法从银行裡抢到更多的钱吧!\n";
	public string message2tw = "我在这等著..但你动作快点,警察马上就会跟来了";
	public string message3tw = "快点!我们还有时间再拿1个!快上!	";

	public string message1ru = "Стащи как можно больше денег из банка\n";
	public string message2ru = "Я буду ждать здесь, но торопись, копы на хвосте.";
	public string message3ru = "Быстрее! У нас времени только для еще одного! Тащи!	";

	private int bagsStolen;
	public float impulseSpeed;
	public Renderer carRenderer;
	public Renderer doorwayRend;
	Material carMaterial;
	Material doorwayMaterial;
	/// <summary>
	/// Static flag shared by every ImpulseTheMaterial loop: each call starts a new loop, and all
	/// running loops end once this becomes false.
	/// </summary>
	public static bool doimpulse;
	public Font jpfont;
	public Font kofont;
	public Font twfont;

	/// <summary>
	/// Screen width relative to a 480-pixel reference, used to scale GUI sizes; for example, a
	/// 960-pixel-wide screen gives 2.
	/// </summary>
	private float _percent;
	public Camera carCamera;
	public static bool stopdoimpulse;


	public GUITexture textfield;
	public Rect textrect;
	public Vector2 textOffset;
	public float textSpeed;
	public Camera cam;
	public Transform truck;
	private static string _message;

	public SysFontText carText;
	public SysFontText carTextRed;
	/// <summary>
	/// While true, Update keeps the car text attached to the truck's screen position.
	/// </summary>
	private bool updateCarTextPos;
	private bool isPrinting;

	/// <summary>
	/// Listeners added here are removed in OnDestroy. Enemies stay inactive until the first bag
	/// reaches the truck.
	/// </summary>
	void Awake () {
		EventManager.AddListener ("BagReturned", DecBagAmount);
		EventManager.AddListener ("BagStolen", IncBagAmount);
		EventManager.AddListener ( "ShowMessage", OnEvent );
		carMaterial = carRenderer.material;
		doorwayMaterial = doorwayRend.material;
		Game.gameMode = GameMode.Robbery;
		ActivateEnemies (false);
		
	}	


	void Start () {
		if (ignoreTutorial) {
			StartGame();
			return;
		}

		if(Localizer.Instance.isjp)
		{
			message1 = message1jp;
			message2 = message2jp;
			message3 = message3jp;
		}
		if(Localizer.Instance.isko){
			message1 = message1ko;
			message2 = message2ko;
			message3 = message3ko;
		}
		if(Localizer.Instance.istw){
			message1 = message1tw;
			message2 = message2tw;
			message3 = message3tw;
		}
		if(Localizer.Instance.isrus)
		{
			message1 = message1ru;
			message2 = message2ru;
			message3 = message3ru;			
		}
		message1 = "想办法从银行里抢到更多的钱吧!\n";
		message2 = "我在这等著..但你动作快点,警察马上就会跟来了";
		message3 = "快点!我们还有时间再拿1个!快上!	";


			
		// The start event is logged only the first time, because the key is set to 1 right
		// afterwards.
		if ( EncryptedPlayerPrefs.GetInt ( "uniqueProgressionStartTutorial", 0 ) == 0 ) {
			LogFlurryEvent ("uniqueProgressionStartTutorial");
		}
		EncryptedPlayerPrefs.SetInt ("uniqueProgressionStartTutorial", 1);

		Game.wastutorial = true;
		// Must be set before the text-box scaling below, which multiplies by it.
		_percent = Screen.width/480.0f;
		stopdoimpulse = false;
		HideGUI ( true );
		ArrowCursor.instance.ShowArrow(false);
		Debug.Log("start main tutorial");
		StartCoroutine(Tutorial());
		ImpulseDoorWay();
		useGUILayout = false;
		
		// fix height of text area
		float targetHeight = textfield.pixelInset.height * _percent;
		// Clamps the scaled text box so its top stays at or below 89% of the screen height, after
		// adding an offset of 4% of the height; only the height shrinks.
		float pixelOffset = 0.04f * Screen.height;
		if (pixelOffset + Screen.height * textfield.transform.position.y + textfield.pixelInset.y * _percent + targetHeight > 0.89f * Screen.height) {
			targetHeight = 0.89f * Screen.height - (pixelOffset + Screen.height * textfield.transform.position.y + textfield.pixelInset.y * _percent);
		}
		textfield.pixelInset = new Rect(textfield.pixelInset.x * _percent, textfield.pixelInset.y * _percent, textfield.pixelInset.width * _percent, targetHeight); 
		
		textOffset.y *= _percent;

	}

	void UpdateCarPos () {
		// Projects the truck into screen space and shifts left by half the text box width and up
		// by 1.4 box heights. The result goes back into world space through carCamera, because the
		// text objects are placed in that camera's world.
		Vector3 p = cam.WorldToScreenPoint(truck.position);
		p += new Vector3 (-textfield.pixelInset.width / 2.0f, 1.4f * textfield.pixelInset.height, 0);
		Vector3 wp = carCamera.ScreenToWorldPoint(p);
		carText.transform.position = wp;

		// The red prompt uses a fixed world-space offset from the main text.
		wp += new Vector3 (260.0f, -135.0f, 0);
		carTextRed.transform.position = wp;
	}

	IEnumerator Tutorial(){
		carText.gameObject.SetActive (false);
		carTextRed.gameObject.SetActive (false);

		carTextRed.Text = Localizer.Instance.TaToContinue();
		isPrinting = true;
		EventManager.Invoke("FreezGame", true);
		HidePlayer(true);
		ShowKino(true);
		Game.allowPause = false;

		yield return new WaitForSeconds(pauseBeforeCar);
		// Playing TruckEnter backwards from its last frame, at speed -carspeed, runs the clip from
		// its end to its start.
		carAnimation["TruckEnter"].time = carAnimation["TruckEnter"].length;
		carAnimation["TruckEnter"].speed = -carspeed;
		carAnimation.Play("TruckEnter");
		yield return new WaitForSeconds(carAnimation["TruckEnter"].length * 10 * carspeed + pauseAfterCar);
		HidePlayer(false);
		yield return new WaitForSeconds( pauseAfterCar );

		UpdateCarPos();
		textfield.enabled = true;
		StartCoroutine (TextQueue (message1));
		// Waits until TextQueue clears isPrinting, then shows the red prompt until the player
		// touches or presses a key.
		while (isPrinting) {
			yield return null;
		}

		carTextRed.gameObject.SetActive(true);
		isTouched = false;
		while(!isTouched){
			yield return null;
		}
		carTextRed.gameObject.SetActive(false);
		StartCoroutine (TextQueue (message2));

		while (isPrinting) {
			yield return null;
		}
		carTextRed.gameObject.SetActive(true);
		isTouched = false;
		while(!isTouched){
			yield return null;
		}
		carTextRed.gameObject.SetActive(false);

		// Ending sequence: clears the text, hides the cinematic bars and, after kinospeed seconds,
		// restores the HUD, unfreezes the game and hands off to the movement tutorial.
		_message = string.Empty;
		carText.gameObject.SetActive (false);
		carTextRed.gameObject.SetActive (false);
		isPrinting = true;
		textfield.enabled = false;
		ShowKino(false);
		yield return new WaitForSeconds(kinospeed);
		HideGUI( false );
		ArrowCursor.instance.ShowArrow(true);
		EventManager.Invoke("FreezGame", false);
		moveTutor.ShowTutor();
		Game.allowPause = true;
	}

	void HidePlayer(bool hide) {
		// Uses the static instances rather than the player and weapon fields.
		PlayerController.instance.shadow.gameObject.active = !hide;
		PlayerController.instance.render.gameObject.active = !hide;
		PlayerWeaponController.instance.weaponPoint.SetActiveRecursively(!hide);
	}


	void HideGUI ( bool ishide ) {
		HideJoysticks ( ishide );
		HUDController.instance.pause.enabled = !ishide;
		HUDController.instance.HideHealth( ishide );
		HUDController.instance.HideBags( ishide );
		HUDController.instance.HidePrimary( ishide );
		// The extra-weapon and timer displays are hidden whatever the argument.
		HUDController.instance.HideExtra( true );
		HUDController.instance.HideTimer( true );
	}

	void ImpulseDoorWay () {
		doimpulse = true;
		Color from = Color.black;
		Color to = Color.grey;
		StartCoroutine(ImpulseTheMaterial(from, to, doorwayMaterial));
	}
	
	void ImpulseCar () {
		doimpulse = true;
		Color from = new Color(0.5f, 0.5f, 0.5f);
		Color to = new Color(0.85f, 0.85f, 0.85f);
		StartCoroutine(ImpulseTheMaterial(from, to, carMaterial));
	}


	/// <summary>
	/// Fades from one colour to the other and back, each half taking impulseSpeed seconds, for as
	/// long as doimpulse stays true.
	/// </summary>
	IEnumerator ImpulseTheMaterial ( Color from, Color to, Material mat ) {
		while(doimpulse) {
			StartCoroutine(Mathfx.LerpColor (from, to, impulseSpeed, mat, to));
			yield return new WaitForSeconds(impulseSpeed);
			StartCoroutine(Mathfx.LerpColor (to, from, impulseSpeed, mat, from));
			yield return new WaitForSeconds(impulseSpeed);
		}
	}
	
	void ShowKino ( bool isshow ){
		if ( isshow ) {
			// Scales the bars' z from 0 to 3 over kinospeed seconds to show them; the other branch
			// reverses this.
			StartCoroutine(Mathfx.ScaleFrom ( kinoramka1.transform, new Vector3( 100.0f, 1, 0 ), new Vector3( 100.0f, 1, 3 ), kinospeed) );
			StartCoroutine(Mathfx.ScaleFrom ( kinoramka2.transform, new Vector3( 100.0f, 1, 0 ), new Vector3( 100.0f, 1, 3 ), kinospeed) );
		} else {
			StartCoroutine(Mathfx.ScaleFrom ( kinoramka1.transform, new Vector3( 100.0f, 1, 3 ), new Vector3( 100.0f, 1, 0 ), kinospeed) );
			StartCoroutine(Mathfx.ScaleFrom ( kinoramka2.transform, new Vector3( 100.0f, 1, 3 ), new Vector3( 100.0f, 1, 0 ), kinospeed) );
		}
	}
			
	
	void HideJoysticks ( bool ishide ) {
		foreach ( GameObject j in joysticks ) {
			j.active = !ishide;
		}
	}

	void Update () {
		// Only touches in their Began phase count, so holding a finger down does not set the flag
		// every frame.
		foreach ( Touch t in Input.touches ) {
			if ( t.phase == TouchPhase.Began ) {
				isTouched = true;
			}
		}
		if ( Input.anyKeyDown )
			isTouched = true;
		Game.wastutorial = true;
		if (updateCarTextPos)
			UpdateCarPos ();
	}
	
	void StopEnemy (){
		EventManager.Invoke("FreezGame", true);
		player.Freez(false);
		weapon.Freez(false);
	}

	/// <summary>
	/// When the first bag is picked up, the car starts pulsing after 2 seconds unless stopdoimpulse
	/// is set.
	/// </summary>
	void IncBagAmount () {
		bagsStolen++;
		if (bagsStolen == 1 && !stopdoimpulse) {
			Invoke("ImpulseCar", 2.0f);
		}
	}
	
	/// <summary>
	/// When the count drops back to 0, the doorway pulses again. The branches below act on the
	/// number of bags in the truck: 1 enables enemies, 2 shows the final hint for 5 seconds, and 3
	/// records tutorial completion.
	/// </summary>
	void DecBagAmount () {
		bagsStolen--;
		if (bagsStolen == 0 && !stopdoimpulse) {
			Invoke("ImpulseDoorWay", 2.0f);
		}
		if (Base.bagsInTruck == 1) {
			ActivateEnemies (true);
		}
		if ( Base.bagsInTruck == 2 ) {
			textfield.enabled = true;
			carText.gameObject.SetActive (true);
			updateCarTextPos = true;
			carText.Text = message3;
			_message = message3;
			Invoke("HideMessage", 5.0f);
		}
		if ( Base.bagsInTruck == 3 ) {
			if ( EncryptedPlayerPrefs.GetInt ( "uniqueProgressionCompleteTutorial", 0 ) == 0 ) {
				LogFlurryEvent ("uniqueProgressionCompleteTutorial");
			}
			EncryptedPlayerPrefs.SetInt ("uniqueProgressionCompleteTutorial", 1);
			AchievmentsChecker.tutrialisdone = true;
		}
	}

	/// <summary>
	/// Scheduled by DecBagAmount; undoes the hint display and stops the text from following the
	/// truck.
	/// </summary>
	void HideMessage() {
		_message = string.Empty;
		textfield.enabled = false;
		carText.gameObject.SetActive(false);
		updateCarTextPos = false;
	}
	
	void ActivateEnemies ( bool isactive ) {
		foreach ( Transform e in enemies ) {
			e.gameObject.SetActiveRecursively(isactive);
		}
	}

	void OnEvent ( object messageType ) {
	}

	public void StartGame () {
		EventManager.Invoke("GameStarted");
		Debug.Log ("T3");
	}


	void OnGUI () {
		GUI.skin.font = jpfont;
		if(Localizer.Instance.isko){
			GUI.skin.font = kofont;
		}
		// Moves the text field to the truck's position in normalized 0–1 screen coordinates.
		Vector3 p = cam.WorldToScreenPoint(truck.position);
		Vector3 newPos = new Vector3(p.x/Screen.width, p.y/Screen.height);
		textfield.transform.position = newPos;

		// The width is scaled here and divided back at the end, so its stored value returns to
		// where it started after each call.
		textrect.width *= _percent;
		textrect.height = textfield.pixelInset.height * 0.8f;
		textrect.x = p.x - textrect.width + textOffset.x;
		textrect.y = Screen.height - p.y - textrect.height + textOffset.y;
		GUIStyle textStyle = GUI.skin.GetStyle("Label");
		int fontSize = Mathf.RoundToInt ( Screen.height * 0.035f );
		if ( Localizer.Instance.isko ) {
			textStyle.font = kofont;
			GUI.skin.font = kofont;
		}
		textStyle.fontSize = fontSize;
		textStyle.fontStyle = FontStyle.Normal;
		textStyle.alignment = TextAnchor.MiddleLeft;
		GUI.color = Color.black;
		GUI.color = Color.red;
			textrect.y += 20.0f*_percent;
			textStyle.alignment = TextAnchor.MiddleRight;
		GUI.color = Color.white;
		textrect.width /= _percent;
		textrect.height /= _percent;
	}

	/// <summary>
	/// Reveals text one character per textSpeed seconds. Each character is inserted before the
	/// trailing space, so "Hi" builds as " ", "H ", "Hi ". A touch during printing stops the
	/// per-character waits, and the rest appears at once. Three more pauses follow before
	/// isPrinting is cleared, which releases the waiting Tutorial coroutine.
	/// </summary>
	IEnumerator TextQueue (string text) {
		carText.Text = string.Empty;
		carText.gameObject.SetActive (true);
		_message = " ";
		isPrinting = true;
		int length = text.Length;
		var pause = new WaitForSeconds(textSpeed);
		yield return pause;
		isTouched = false;
		for ( int i = 0; i < length; ++i ) {
			_message = _message.Insert ( i, text[i].ToString() );
			carText.Text  = _message;
			if ( !isTouched )
				yield return pause;
		}
		yield return pause;
		yield return pause;
		yield return pause;
		isTouched = false;
		isPrinting = false;
	}

	void OnDestroy () {
		EventManager.RemoveListener ("BagReturned", DecBagAmount);
		EventManager.RemoveListener ("BagStolen", IncBagAmount);
		EventManager.RemoveListener ( "ShowMessage", OnEvent );
	}

	private void LogFlurryEvent ( string eventId ) {
	}

	private void LogFlurryEventWithParam ( string eventId, string key, string val ) {
	}
}
