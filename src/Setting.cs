/*
 * Settings screen for music and effect volume levels 0..5, saved under "musicVolume" and
 * "effectVolume". Each level is shown as the Resources sprite "tallaza/shape" plus the level.
 * Every button plays the "Add" object as a click sound, steps the level, saves it and swaps the
 * sprite; music changes also reapply volume to the "Main Camera" source. Update slides obj1 toward
 * target1 while canMove is set and back toward Start1 otherwise. OnButton flips canMove.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour {
	
	/// <summary>
	/// Starts at 5 but is replaced from saved settings in Start.
	/// </summary>
	private int musVol = 5;
	private int soundVol = 5;

	public Image Music;
	public Image Sound;

	public Transform Start1;
	public Transform Start2;
	public Transform target1;
	public Transform Target2;
	public Transform obj1;
	public Transform obj2;
	public float speed;
	public bool canMove;

	
	/// <summary>
	/// Uses the same level-to-volume mapping as MusicPlay.setAudioSourceVol, without the play/stop
	/// step; type 1 selects music and any other value selects effects.
	/// </summary>
	private static void setAudioSourceVol(AudioSource aduioSource, int type)
	{
		int _musVol = 0;
		if(type == 1)
		{
			_musVol = EncryptedPlayerPrefs.GetInt("musicVolume", 5);
		}else
		{
			_musVol = EncryptedPlayerPrefs.GetInt("effectVolume", 5);
		}
		
		if(_musVol == 0)
			aduioSource.volume = 0;
		else
			aduioSource.volume = _musVol / 5.0F;
		
	}
	
	// Use this for initialization
	void Start () {
		musVol = EncryptedPlayerPrefs.GetInt("musicVolume", 5);
		soundVol = EncryptedPlayerPrefs.GetInt("effectVolume", 5);
        Music.sprite=(UnityEngine.Sprite)Resources.Load("tallaza/shape"+musVol.ToString(),typeof(UnityEngine.Sprite));
        Sound.sprite=(UnityEngine.Sprite)Resources.Load("tallaza/shape"+soundVol.ToString(), typeof(UnityEngine.Sprite));
		// obj2 is snapped to Target2 once; only obj1 moves afterwards.
		obj2.position = Target2.position;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(canMove)
		{
			// speed is in units per second, and MoveTowards never overshoots, so obj1 comes to
			// rest exactly on its target.
			float step = speed*Time.deltaTime;
			obj1.position = Vector3.MoveTowards(obj1.position, target1.position, step);
		}else{
			float step = speed*Time.deltaTime;

			obj1.position = Vector3.MoveTowards(obj1.position, Start1.position, step);
		}
		
	}
	
	public void OnButton()
	{
		MusicPlay.getInstance().setAudioSourceVol("Add",0,1);
		canMove = !canMove;
	}
	public void AddMusic()
	{
		MusicPlay.getInstance().setAudioSourceVol("Add",0,1);
		musVol ++;
		// Clamping after the step keeps the level in range: for example, AddMusic at 5 gives 6,
		// which clamps back to 5 and keeps the same sprite.
		musVol = Mathf.Clamp(musVol, 0, 5);
		EncryptedPlayerPrefs.SetInt("musicVolume", musVol);
        Music.sprite=(UnityEngine.Sprite)Resources.Load("tallaza/shape"+musVol.ToString(), typeof(UnityEngine.Sprite));
        Debug.Log(" add Music");
   
		// mType 1 selects the music level, and playByManul 0 only changes volume, so music already
		// playing continues at the new level.
		MusicPlay.getInstance().setAudioSourceVol("Main Camera", 1, 0);
	}

	public void MinusMusic()
	{
		MusicPlay.getInstance().setAudioSourceVol("Add",0,1);
		musVol --;
		musVol = Mathf.Clamp(musVol, 0, 5);
		EncryptedPlayerPrefs.SetInt("musicVolume", musVol);
        Music.sprite=(UnityEngine.Sprite)Resources.Load("tallaza/shape"+musVol.ToString(), typeof(UnityEngine.Sprite));
		MusicPlay.getInstance().setAudioSourceVol("Main Camera", 1, 0);
	}

	public void AddEffect()
	{
		MusicPlay.getInstance().setAudioSourceVol("Add",0,1);
		soundVol ++;
		soundVol = Mathf.Clamp(soundVol, 0, 5);
		// No source is updated here; effect sounds pick up the new level when MusicPlay next plays
		// them.
		EncryptedPlayerPrefs.SetInt("effectVolume", soundVol);
        Sound.sprite=(UnityEngine.Sprite)Resources.Load("tallaza/shape"+soundVol.ToString(), typeof(UnityEngine.Sprite));
        Debug.Log(" add soundVol");
	}

	public void MinusEffect()
	{
		MusicPlay.getInstance().setAudioSourceVol("Add",0,1);
		soundVol --;
		soundVol = Mathf.Clamp(soundVol, 0, 5);
		EncryptedPlayerPrefs.SetInt("effectVolume", soundVol);
        Sound.sprite=(UnityEngine.Sprite)Resources.Load("tallaza/shape"+soundVol.ToString(), typeof(UnityEngine.Sprite));
	}

}
