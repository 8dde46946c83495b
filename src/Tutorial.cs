/*
 * Shows two localized hint images over the game, one for each on-screen stick, and starts the game
 * when the hints are done. Start picks the textures, scales their rects to the screen and sets a
 * 10-second timeout. Moving a stick hides its hint 3 seconds later, and once both sticks have
 * moved, OnGUI calls CloseTutor. CloseTutor raises GameStarted and destroys the object after
 * showTitleTime seconds. Meanwhile the Pause event switches Update and OnGUI off and on.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	public bool showTutor;

	public Texture move;

	public Texture movejp;

	public Texture moveko;

	public Texture movetw;

	public Texture moveru;

	public Texture attack;

	public Texture attackjp;

	public Texture attackko;

	public Texture attacktw;

	public Texture attackru;

	public int showTitleTime;

	private Joystick ljoystick;

	private Joystick rjoystick;

	private bool moved;

	private bool attacked;

	private bool invoked;

	private Vector2 resolution;

	private Vector2 percent;

	private Rect moveRect;

	private Rect attackRect;

	public Vector2 mpos;

	public Vector2 attpos;

	public int titleposy;

	private Color titleColor;

	private Vector2 oldMousePos;

	public static Tutorial instance;

	private bool invokedMove;

	private bool invokedFire;

	private void Awake()
	{
		EventManager.AddListener("Pause", Pause);
		instance = this;
		useGUILayout = false;
	}

	private void Start()
	{
		if (Localizer.Instance.isjp)
		{
			move = movejp;
			attack = attackjp;
		}
		if (Localizer.Instance.isko)
		{
			move = moveko;
			attack = attackko;
		}
		if (Localizer.Instance.istw)
		{
			move = movetw;
			attack = attacktw;
		}
		// The checks run in order, so if more than one language flag is set, the later one wins.
		if (Localizer.Instance.isrus)
		{
			move = moveru;
			attack = attackru;
		}
		if (!showTutor)
		{
			enabled = false;
			// With the hints turned off, the game still starts one second later through
			// CloseTutor.
			Invoke("CloseTutor", 1f);
			EventManager.RemoveListener("Pause", Pause);
			return;
		}
		resolution = new Vector2(Screen.width, Screen.height);
		// Positions and sizes are authored for a 960 by 640 screen. On 1920 by 1280, percent is
		// (2, 2), and an mpos of (100, 50) places the move hint at (200, 100).
		percent = new Vector2(resolution.x / 960f, resolution.y / 640f);
		moveRect = new Rect(resolution.x * mpos.x / 960f, resolution.y * mpos.y / 640f, move.width * percent.x, move.height * percent.y);
		attackRect = new Rect(resolution.x * attpos.x / 960f, resolution.y * attpos.y / 640f, attack.width * percent.x, attack.height * percent.y);
		oldMousePos = Input.mousePosition;
		ljoystick = GameObject.Find("LeftStick").GetComponent<Joystick>();
		rjoystick = GameObject.Find("RightStick").GetComponent<Joystick>();
		Invoke("CloseTutor", 10f);
	}

	private void Update()
	{
		if (!invokedMove && (ljoystick.position.x != 0f || ljoystick.position.y != 0f))
		{
			Invoke("HideMoveHelp", 3f);
			invokedMove = true;
		}
		if (!invokedFire && (rjoystick.position.x != 0f || rjoystick.position.y != 0f))
		{
			Invoke("HideFireHelp", 3f);
			invokedFire = true;
		}
	}

	private void OnGUI()
	{
		if (!moved)
		{
			GUI.DrawTexture(moveRect, move);
		}
		if (!attacked)
		{
			GUI.DrawTexture(attackRect, attack);
		}
		if (invokedMove && invokedFire && !invoked)
		{
			CloseTutor();
		}
		Darkness.instance.DrawDarkness();
	}

	private void HideMoveHelp()
	{
		moved = true;
	}

	private void HideFireHelp()
	{
		attacked = true;
	}

	public void ShowTutor()
	{
		showTutor = true;
		EventManager.AddListener("Pause", Pause);
		invoked = false;
		enabled = true;
	}

	private void CloseTutor()
	{
		Debug.Log("T0");
		// Cancels the 10-second timeout so GameStarted is not raised a second time when both
		// sticks closed the hints first. The invoked flag stops OnGUI from calling this again.
		CancelInvoke("CloseTutor");
		Invoke("DestroyThis", showTitleTime);
		EventManager.Invoke("GameStarted");
		invoked = true;
	}

	private void Pause(object isPause)
	{
		enabled = !(bool)isPause;
	}

	private void OnDestroy()
	{
		EventManager.RemoveListener("Pause", Pause);
	}

	private void DestroyThis()
	{
		EventManager.RemoveListener("Pause", Pause);
		enabled = false;
		Destroy(gameObject);
	}
}
