/*
 * Draws a sprite-based HUD: a health bar that shrinks and changes colour along with the avatar,
 * plus rows of digit sprites for the score and the bag count. Awake makes the first HUD the static
 * instance. InitHud must run before any setter, because it caches the full bar width and the
 * scales and clones the template digit sprites into scoreDigs and bagDigs. A digit is shown by
 * sliding its sprite's lower-left UV along the atlas. In both lists, index 0 is the leftmost
 * sprite: a new clone takes the old first position and the existing sprites shift right.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUD : MonoBehaviour 
{
	/// <summary>
	/// Pixel step between neighbouring digit glyphs in the atlas. Digit j sits at numberStartUVX +
	/// atlasStep*(j+1), so with numberStartUVX 4, digit 0 maps to 46 and digit 3 maps to 172.
	/// </summary>
	private const int atlasStep = 42;
	
	public SpriteComponent healthBar;
	public SpriteComponent scoreDigital;
	public SpriteComponent bagsDigital;
	public SpriteComponent avatar;
	public Transform scores;
	public Transform bags;
	
	public int scoreLenght = 6;
	public int bagsLenght = 2;
	public int numberStartUVX = 4;
	
	public Vector2 uvBlue;
	public Vector2 uvYellow;
	public Vector2 uvRed;
	public Vector2 uvAvatar1;
	public Vector2 uvAvatar2;
	public Vector2 uvAvatar3;
	
	/// <summary>
	/// Resting scale of the bag digits, taken from the template in InitHud; the bag pop animation
	/// shrinks back to it.
	/// </summary>
	private Vector2 bagDigScale;
	/// <summary>
	/// World x scale of the score template, used to turn sprite pixel widths into world offsets for
	/// both digit rows.
	/// </summary>
	private float scale;
	
	/// <summary>
	/// Full-health bar width, captured once, so each SetHealthOld call scales from the original
	/// width and not the shrunken one.
	/// </summary>
	private int hbWidth;
	private SpriteComponent sc;
	private Transform go;
	
	private List<SpriteComponent> scoreDigs = new List<SpriteComponent>();
	private List<SpriteComponent> bagDigs = new List<SpriteComponent>();
	
	public static HUD instance;
	
	private void Awake()
	{
		if(instance==null)
			instance = this;
	}
	
	public void InitHud()
	{
		Debug.Log("HUD was inited");
		hbWidth = healthBar.width;
		
		scale = scoreDigital.transform.lossyScale.x;
		bagDigScale = bagsDigital.transform.localScale;
		
		InitScore();
		InitBags();
	}
	
	public void SetHealthOld(float percent)
	{
		percent = Mathf.Clamp01(percent);
		
		// The bar moves left by a quarter of the width it loses. Going from 100 to 60 moves it 10
		// units left.
		int w = (int)(hbWidth * percent);
		healthBar.sprite.SetSizeXY(w,-healthBar.height);
		healthBar.transform.Translate(-new Vector3((healthBar.width - w)*(1/4f), 0));
		healthBar.width = w;
		
		Vector2 hbUV = uvBlue;
		Vector3 avUV = uvAvatar1;
		
		// Blue and the first avatar are used from 0.68 up, yellow and the second from 0.34, and
		// red and the third below that. The second test overrides the first.
		if(percent < 0.68f)
		{
			hbUV = uvYellow;
			avUV = uvAvatar2;
		}
		
		if(percent < 0.34f)
		{
			hbUV = uvRed;
			avUV = uvAvatar3;
		}
		
		healthBar.sprite.lowerLeftUV = healthBar.atlas.PixelCoordToUVCoord(new Vector2(hbUV.x, hbUV.y));
		healthBar.sprite.Transform();
		
		avatar.sprite.lowerLeftUV = avatar.atlas.PixelCoordToUVCoord(new Vector2(avUV.x, avUV.y));
		avatar.sprite.Transform();

	}
	
	public void SetScore2(int score)
	{
		string number = score.ToString();
		int len = number.Length;
		
		// Adds one sprite when the number is longer than the current row. Digits are then written
		// from index 0, so the leftmost sprite gets the most significant digit.
		if(len > scoreDigs.Count)
		{
			AddScoreNumber();
		}
		
		for (int i = 0; i < len; i++)
		{
			int j = System.Convert.ToInt32(number.Substring(i,1));
			
			sc = scoreDigs[i];
			sc.SetSpriteUV(numberStartUVX + atlasStep*(j+1), sc.uvY);
			sc.sprite.Transform();
		}
		
		// Also publishes the value to GameManager, so the HUD setter doubles as the score store.
		GameManager.scores = score;
	}
	
	private void InitScore()
	{
		scoreDigital.Init();
		
		scoreDigs.Add(scoreDigital);
		
		// The template counts as the first digit, so scoreLenght 6 adds five clones. A value of 1
		// or less adds none.
		for (int i=1; i < scoreLenght; i++)
		{
			AddScoreNumber();
		}
	}
	
	private void AddScoreNumber()
	{
		Vector3 pos = scoreDigs[0].transform.position;
		
		// Shift all existing characters
		for (int i = 0; i < scoreDigs.Count; i++)
		{
			// Each step is the sprite width less 4 pixels, times scale, so neighbouring glyphs
			// overlap slightly.
			scoreDigs[i].transform.Translate(new Vector3((scoreDigital.width-4),0) * scale);
			scoreDigs[i].sprite.Transform();
		}
	
		go = (Transform)Instantiate(scoreDigital.transform);
		go.parent = scoreDigital.transform.parent;
		go.position = pos;
		
		go.localScale = scoreDigital.transform.localScale;
		
		sc = go.GetComponent<SpriteComponent>();
		sc.Init();
		
		// The clone takes the old first position and goes in front, which keeps index 0 the
		// leftmost sprite.
		scoreDigs.Insert(0,go.GetComponent<SpriteComponent>());
		
		scores.Translate(new Vector3(-21 * scale, 0, 0));

		scores.GetComponent<SpriteComponent>().sprite.Transform();		
		sc.sprite.Transform();
	}
	
	public void SetBagCountOld(int number)
	{
		string num = number.ToString();
		int len = num.Length;
		
		// Removes one sprite from the front when the number got shorter.
		if(len < bagDigs.Count)
		{
			DelBagNumber();
		}
		
		for (int i = 0; i < len; i++)
		{
			int j = System.Convert.ToInt32(num.Substring(i,1));
			
			sc = bagDigs[i];
			sc.SetSpriteUV(numberStartUVX + atlasStep*(j+1), sc.uvY);
			
			//Stop anim and reset size
			sc.StopAllCoroutines();
			sc.transform.localScale = bagsDigital.transform.localScale;
			sc.StartCoroutine(Mathfx.ScaleSpriteFrom(sc.transform, sc.sprite, new Vector2(1.4f,1.4f), bagDigScale, 1f));
		}
	}
	
	private void InitBags()
	{
		bagsDigital.Init();
		
		bagDigs.Add(bagsDigital);
		
		for (int i=1; i < bagsLenght; i++)
		{
			AddBagNumber();
		}
	}
	
	private void AddBagNumber()
	{
		Vector3 pos = bagDigs[0].transform.position;
		
		// Shift all existing characters
		for (int i = 0; i < bagDigs.Count; i++)
		{
			bagDigs[i].transform.Translate(new Vector3((bagsDigital.width-4),0) * scale);
			bagDigs[i].sprite.Transform();
		}
	
		go = (Transform)Instantiate(bagsDigital.transform);
		go.parent = bagsDigital.transform.parent;
		go.position = pos;
		
		// Unlike score clones, which copy the template's local scale, bag clones multiply their
		// own local scale by scale.
		go.localScale *= scale;
		
		sc = go.GetComponent<SpriteComponent>();
		sc.Init();
	
		sc.sprite.Transform();
		
		bagDigs.Insert(0,go.GetComponent<SpriteComponent>());
	}
	
	private void DelBagNumber()
	{
		// Shift all existing characters
		foreach(SpriteComponent item in bagDigs)
		{
			// Shifts every sprite left by the full width, not width minus 4, then removes the
			// leftmost sprite and moves the bags container right.
			item.transform.Translate(new Vector3(-bagsDigital.width,0) * scale);
		}
		
		sc = bagDigs[0];
		bagDigs.RemoveAt(0);
		
		Destroy(sc.gameObject);
		
		bags.Translate(new Vector3(21 * scale, 0, 0));
	}
}
