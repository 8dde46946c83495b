// Stand-in for the SpriteManager plugin (a sprite atlas drawn as one mesh) and its Sprite: no mesh is built; the manager
// gives each sprite its UV coordinates, turned from atlas pixels by the size of its material's texture.
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
	public Material material;

	// The plugin builds its mesh here; the stand-in has none to build.
	public void AwakeIt()
	{
	}

	public Sprite AddSprite(GameObject client, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight, bool billboarded)
	{
		Sprite sprite = new Sprite();
		sprite.lowerLeftUV = PixelCoordToUVCoord(new Vector2(leftPixelX, bottomPixelY));
		sprite.uvDimensions = PixelSpaceToUVSpace(pixelWidth, pixelHeight);
		return sprite;
	}

	public void HideSprite(Sprite sprite)
	{
		sprite.hidden = true;
	}

	public void RemoveSprite(Sprite sprite)
	{
	}

	// Pixel coordinates count from the texture's top-left corner, UV coordinates from its bottom-left.
	public Vector2 PixelCoordToUVCoord(Vector2 xy)
	{
		Vector2 p = PixelSpaceToUVSpace(xy);
		p.y = 1.0f - p.y;
		return p;
	}

	public Vector2 PixelSpaceToUVSpace(int x, int y)
	{
		return PixelSpaceToUVSpace(new Vector2(x, y));
	}

	Vector2 PixelSpaceToUVSpace(Vector2 xy)
	{
		Texture t = material.mainTexture;
		return new Vector2(xy.x / t.width, xy.y / t.height);
	}
}

// SpriteManager's sprite: a quad of the atlas on its client object. It holds the values the game reads; nothing is drawn.
public class Sprite
{
	public bool hidden;
	public float scalex = 1.0f;
	public float scaley = 1.0f;
	public Vector2 lowerLeftUV;
	public Vector2 uvDimensions;

	// Colour, draw layer and size only shape the plugin's mesh; the stand-in has none.
	public void SetColor(Color c)
	{
	}

	public void SetDrawLayer(int v)
	{
	}

	public void SetSizeXY(float width, float height)
	{
	}

	// The plugin moves the quad's vertices to the client's transform here; the stand-in has no vertices.
	public void Transform()
	{
	}
}
