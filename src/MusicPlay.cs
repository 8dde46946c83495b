/*
 * Lazily created singleton that finds a scene object by name, sets its AudioSource volume from
 * saved settings, and optionally plays or stops it.
 */
using UnityEngine;

public class MusicPlay
{
	//singleton
	protected MusicPlay(){}
	static MusicPlay m_playMusic=null;
	public static MusicPlay getInstance()
	{
		if(m_playMusic!=null)
		{

			return m_playMusic;
		}

		else
		{
			m_playMusic = new MusicPlay();
			return m_playMusic;
		}
		
	}

	/// <summary>
	/// mType 1 reads "musicVolume" and any other value reads "effectVolume"; both are levels 0..5
	/// that default to 5. playByManul 1 plays, 2 stops, and any other value only sets the volume.
	/// </summary>
	public void setAudioSourceVol(string objName, int mType, int playByManul = 0)
	{
		// A missing object or AudioSource is only logged, so the caller gets silence rather than
		// an exception.
		GameObject curObj = GameObject.Find(objName);
		if(curObj == null)
		{
			Debug.Log("cur obj is null objname = " + objName);
			return;
		}
		AudioSource aduioSource = curObj.GetComponent<AudioSource>();
		if(aduioSource == null)
		{
			Debug.Log("cur AudioSource is null cur objname = " + objName);
			return;
		}
		int _musVol = 0;
		if(mType == 1)
		{
			_musVol = EncryptedPlayerPrefs.GetInt("musicVolume", 5);
		}else
		{
			_musVol = EncryptedPlayerPrefs.GetInt("effectVolume", 5);
		}
		
		// Volume is level / 5: for example, a saved 3 gives 0.6 and a saved 5 gives full volume.
		if(_musVol == 0)
			aduioSource.volume = 0;
		else
			aduioSource.volume = _musVol / 5.0F;
		
		if(playByManul == 1)
		{
			aduioSource.Play();
		}else if(playByManul == 2)
		{
			aduioSource.Stop();
		}
	
	}
	public void setAudioSourceVol(string objName) { setAudioSourceVol(objName, 0, 1); }
	/// <summary>
	/// The float is truncated, so 1.9 acts as 1 and plays the sound.
	/// </summary>
	public void setAudioSourceVol(string objName, int mType, float playByManul) { setAudioSourceVol(objName, mType, (int)playByManul); }
	

}
