/*
 * Animates the XP bar after play, counting from saved playerExp minus playerGotExp up to playerExp
 * with smoothstep. Each level's requirement is subtracted as it is passed, the new level, points
 * and exp are saved, and a level-up banner is shown. InitBar must run before FillTheBar, because
 * it captures the bar's full width. DoneFilling then clears the earned amount.
 */
using UnityEngine;
using System.Collections;

public class FillXpBar : MonoBehaviour {
	public static FillXpBar instance;
	public GUITexture expbar;
	public GUITexture levelUp;
	
	
	private float defxpfillsize;
	
	private bool  toched,filling;
	
	private bool  waslevelup;
	
	private int totalPlayerExp;
	private int needExp;
	
	void Awake () {
		instance = this;
	}
	void Start () {
		
	}
	
	public void InitBar()
	{
		defxpfillsize = expbar.pixelInset.width;
		UpdateFillBar();
	}
	
	
	/// <summary>
	/// For example, with level[1] = 100, playerExp 130 and gotExp 50, counting starts at 80 and
	/// runs over 4 s (speed 0.25). When the count reaches 100, sub becomes 100, the level becomes 2
	/// and the saved exp becomes 30. Filling ends once the count minus 100 reaches 30.
	/// </summary>
	public IEnumerator FillTheBar () {
		int hasBars = EncryptedPlayerPrefs.GetInt("playerExpPoints",0);

		filling = true;
		
		int level = EncryptedPlayerPrefs.GetInt("playerLevel",1);
			
		// There is no bar at the top level, since level[level] would be out of range.
		if ( level == GameCalculator.level.Length) {
			filling = false;
			yield break;
		}
		
		totalPlayerExp = EncryptedPlayerPrefs.GetInt("playerExp",0);
		
		needExp = GameCalculator.level[level];
		
		int gotxp = EncryptedPlayerPrefs.GetInt("playerGotExp",0);
			
		int wasexp = totalPlayerExp - gotxp;

		float levelCurentPercent = (float)wasexp / (float)needExp ;
		float perc = (float)wasexp / (float)needExp;
		
		yield return new WaitForSeconds(1);
		Debug.Log("start filling w:"+wasexp+" xp:"+totalPlayerExp);
		
		int i = wasexp;
		
		float step = 0; 
		float speed = 0.25f;
		int sub = 0;
		int totalexp = totalPlayerExp;
		
		while (true) {
			i = (int)Mathf.SmoothStep(wasexp,totalexp,step) - sub;
			step += Time.deltaTime * speed;
			
			levelCurentPercent = (float)i / (float)needExp ;
			perc = (float)i / (float)needExp ;
			SetFillBar(perc, expbar, defxpfillsize);
			
			
			// A level-up subtracts the requirement from later counts via sub and restarts the bar
			// from zero with the next level's requirement.
			if (i >= needExp) {
				sub += needExp;
				level++;
				hasBars++;
				waslevelup = true;
				levelUp.enabled = true;
				StartCoroutine(Fade.use.Alpha(levelUp, 1, 0, 1.5f));
				StartCoroutine_Auto(Mathfx.ScaleFrom(levelUp.transform, new Vector3(0,0,1), new Vector3(3, 1.5f,1), 5.0f));
				Invoke("HideLevelUp",2.5f);
				EncryptedPlayerPrefs.SetInt("playerExpPoints",hasBars);
				EncryptedPlayerPrefs.SetInt("playerLevel",level);
				
				// The saved exp becomes the carry-over into the new level.
				totalPlayerExp -= needExp;
				EncryptedPlayerPrefs.SetInt("playerExp",totalPlayerExp);

				// The top level has no further requirement, so filling stops here.
				if ( level == GameCalculator.level.Length) {
					DoneFilling();
					break;
				}
				
				i = 0;
				needExp = GameCalculator.level[level];
				
			}
			
			// SmoothStep clamps at step 1, so the count always reaches totalexp and this exit is
			// hit.
			if (i >= totalexp - sub) {
				DoneFilling();
				yield break;
			}
			
			// While the mouse is held, the loop runs without yielding, so the fill completes
			// almost immediately.
			if (!toched)
				yield return null;
			
		}
	}
	
	
	void Update () {
		if (Input.GetMouseButtonDown(0))
			toched = true;
		if (Input.GetMouseButtonUp(0))
			toched = false;
	}
	
	/// <summary>
	/// Clearing playerGotExp makes later reads treat all saved exp as already shown.
	/// </summary>
	void DoneFilling() {
		Debug.Log("Done filling set xp = 0");
		Game.gotExp = 0;
		EncryptedPlayerPrefs.SetInt("playerGotExp" , Game.gotExp);
		filling = false;
	}
	
	void HideLevelUp() {
		levelUp.enabled = false;
	}
	
	
	void UpdateFillBar()
	{

        int gotexp = EncryptedPlayerPrefs.GetInt("playerGotExp",0);

		int playerExp = EncryptedPlayerPrefs.GetInt("playerExp",0) - gotexp; 
		int playerLevel = EncryptedPlayerPrefs.GetInt("playerLevel",1);
		
		if ( playerLevel != GameCalculator.level.Length)
		{
			int levelExp = GameCalculator.level[playerLevel];
			float percentExp = (float)playerExp / (float)levelExp ;
			SetFillBar(percentExp, expbar, defxpfillsize);
		}
	}
	
	public static void SetFillBar(float perc ,GUITexture bar, float defsize) {
        perc = Mathf.Clamp01(perc);
        bar.pixelInset = new Rect(bar.pixelInset.x, bar.pixelInset.y, defsize * perc, bar.pixelInset.height);
    }
}
