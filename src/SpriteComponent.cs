/*
 * Shows one sprite from a SpriteManager atlas on this object. Init runs from Start when init is
 * set, or can be called directly. It finds the atlas by object name, registers a scaled sprite,
 * can size a box collider, and sets draw layer and colour. The SetSpriteUV overloads later point
 * the sprite at another atlas region, and OnDisable removes it.
 */
using UnityEngine;

public class SpriteComponent : MonoBehaviour
{
    public SpriteManager atlas;
    public string atlasName;
    public int x;
    public int y;
    public int width;
    public int height;
    [HideInInspector] public int oldWidth;
    [HideInInspector] public int oldHeight;
    public int uvX = 0;
    public int uvY = 0;
    [HideInInspector] public int olduvX;
    [HideInInspector] public int olduvY;
    public int depth = 0;
    public bool init = false;
    public bool collide = false;

    public Color color = Color.white;

    public float scaleX = 1.0f;
    public float scaleY = 1.0f;

    public Sprite sprite;

    [HideInInspector] public MeshRenderer mr;
    [HideInInspector] public MeshFilter mf;
    [HideInInspector] public Texture tx;            
    
    Vector3 curentPosition;
    Vector3 oldPosition;

    static Vector2 oldMousePos;
    static Vector2 difference;
    BoxCollider col;
    bool animatedUV = false;
    [HideInInspector] public bool inited;

    // if sprite is grid
    int gridWidth;
    int gridHeight;

    bool isMouseDrag = false;


    public void DontUpdateUV()
    {
        animatedUV = true;
    }

    public void Start()
    {
        // Init runs at most once. If init is false, Init must be called before SetSpriteUV, since
        // that needs both sprite and atlas.
        if (init && !inited)
        {
            Init();
        }
    }

    public void Init()
    {
        GameObject atlasObject = GameObject.Find(atlasName);
        atlas = atlasObject != null ? atlasObject.GetComponent<SpriteManager>() : null;        
        // When no atlas is found, inited stays false and sprite stays null, so OnDisable does
        // nothing.
        if (atlas == null)
            return;
        
        atlas.AwakeIt();
        // Display size is scaled but the atlas region uses raw pixels: width 32 with scaleX 2
        // gives a 64-unit quad over 32 texture pixels.
        sprite = atlas.AddSprite(gameObject, width * scaleX, -height * scaleY, uvX, uvY, width, -height, false);        
        sprite.scalex = scaleX;
        sprite.scaley = scaleY;

        if (collide)
        {
            col = GetComponent<BoxCollider>();
            // A BoxCollider is added only when no collider exists. With another collider type, col
            // stays null and gets no size.
            if (!GetComponent<Collider>())
                col = gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;					

            if (col != null)
			    col.size = new Vector3(width * scaleX, height * scaleY, 1);
        }

        animatedUV = false;

        curentPosition.x = x;
        curentPosition.y = y;
        curentPosition.z = depth;
        oldPosition = curentPosition;
        
        sprite.SetDrawLayer(depth);
        sprite.SetColor(color);
        
        inited = true;
    }

    public void SetSpriteUV(float _uvX, float _uvY, int _width, int _height)
    {
        sprite.lowerLeftUV = atlas.PixelCoordToUVCoord(new Vector2(_uvX, _uvY));
        // Height is negated as in Init, so the new region keeps the same orientation.
        sprite.uvDimensions = atlas.PixelSpaceToUVSpace(_width, -_height);
        sprite.SetSizeXY(_width*scaleX, -_height*scaleY);
    }

    public void SetSpriteUV(float _uvX, float _uvY)
    {
        sprite.lowerLeftUV = atlas.PixelCoordToUVCoord(new Vector2(_uvX, _uvY));
    }

    void OnDisable()
    {
        if (atlas == null)
            return;

        atlas.HideSprite(sprite);
        atlas.RemoveSprite(sprite);
    }

}
