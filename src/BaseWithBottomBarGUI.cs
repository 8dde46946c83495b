/*
 * Extends the base layout with a bottom bar: a changer strip, the levelling, veshalka and shop
 * buttons, city_back and the map button on the right, and optional fog overlays. Each element gets
 * a height that is a fraction of screen height and a width that keeps its texture's aspect. It is
 * placed at fractions of screen width and height from the bottom-left corner through
 * SetBalancedPixelInsectToTexture. Some widths or x positions are then overridden.
 */
using UnityEngine;

public class BaseWithBottomBarGUI : BaseGUI
{
	public GUITexture changer;
	public GUITexture levelling;
	public GUITexture shopButton;
	public GUITexture veshalka;
	public GUITexture mapButton;
	public GUITexture city_back;
	public GUITexture levelling_fog;
	public GUITexture veshalka_fog;
	public GUITexture shop_fog;
	
	
	
	
	protected void CalcBottomMenuRect()
	{
		SetBalancedPixelInsectToTexture(changer, 0.1797f, 0.01f, 0.01f);
		// After the aspect-based placement, the changer strip is stretched to half the screen
		// width.
		changer.pixelInset = new Rect(changer.pixelInset.x, changer.pixelInset.y, Screen.width * 0.5f, changer.pixelInset.height);

		SetBalancedPixelInsectToTexture(levelling, 0.1267f, 0.05f, 0.038f);
		SetBalancedPixelInsectToTexture(veshalka, 0.1267f, 0.191f, 0.038f);
		SetBalancedPixelInsectToTexture(shopButton, 0.1267f, 0.36f, 0.038f);

		// Transform z sets the drawing order among GUITextures: the map button at z 2 draws over
		// city_back at 0, and fogs at 4 draw over both.
		city_back.gameObject.transform.position = new Vector3(0,0,0);
		SetBalancedPixelInsectToTexture(city_back, 0.1797f, 0.01f, 0.01f);
		// Right-aligns city_back so that its right edge sits at 99% of screen width.
		city_back.pixelInset = new Rect(0.99f * Screen.width - city_back.pixelInset.width, city_back.pixelInset.y, city_back.pixelInset.width, city_back.pixelInset.height);

		mapButton.gameObject.transform.position = new Vector3(0,0,2.0f);
		SetBalancedPixelInsectToTexture(mapButton, 0.1267f, 0.01f, 0.038f);
		// The map button's x is derived from city_back's width, so city_back must be laid out
		// first.
		mapButton.pixelInset = new Rect(0.99f * Screen.width - city_back.pixelInset.width * 0.6f, mapButton.pixelInset.y, mapButton.pixelInset.width, mapButton.pixelInset.height);
	}

	/// <summary>
	/// Fog textures are optional and skipped when null; after placement, each width is forced to a
	/// fixed fraction of screen width instead of following the texture aspect.
	/// </summary>
	protected void CalcBottomMenuFogs()
	{
		

		if (levelling_fog != null)
		{
			levelling_fog.gameObject.transform.position = new Vector3(0,0,4);
			SetBalancedPixelInsectToTexture(levelling_fog, 0.190f, 0.01f, 0.01f);
			levelling_fog.pixelInset = new Rect(levelling_fog.pixelInset.x, levelling_fog.pixelInset.y, Screen.width * 0.185f, levelling_fog.pixelInset.height);
		}

		if (veshalka_fog != null)
		{
			veshalka_fog.gameObject.transform.position = new Vector3(0,0,4);
			SetBalancedPixelInsectToTexture(veshalka_fog, 0.190f, 0.16f, 0.01f);
			veshalka_fog.pixelInset = new Rect(veshalka_fog.pixelInset.x, veshalka_fog.pixelInset.y, Screen.width * 0.185f, veshalka_fog.pixelInset.height);
		}
		
		if (shop_fog != null)
		{
			shop_fog.gameObject.transform.position = new Vector3(0,0,4);
			SetBalancedPixelInsectToTexture(shop_fog, 0.190f, 0.30f, 0.01f);
			shop_fog.pixelInset = new Rect(shop_fog.pixelInset.x, shop_fog.pixelInset.y, Screen.width * 0.22f, shop_fog.pixelInset.height);
		}

	}
	

	/// <summary>
	/// Height comes from screen height, and width is scaled by the same factor to keep the texture
	/// aspect. For example, 0.1267 of a 640 px screen gives 81.088 px; a 128x64 texture then has
	/// coef 1.267 and width 162.176. x and y are fractions of screen width and height.
	/// </summary>
	protected void SetBalancedPixelInsectToTexture(GUITexture texture, float heightPercent, float leftPercent, float bottomPercent)
	{
		float height = Screen.height * heightPercent;
		float heightCoef = height/texture.texture.height;
		float width = (texture.texture.width * heightCoef);
		
		float x = Screen.width * leftPercent;
		float y = Screen.height * bottomPercent;
		
		texture.pixelInset = new Rect(x, y, width, height);
	}
}
