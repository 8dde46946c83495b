/*
 * Edge-of-screen indicators for tracked objects that are off camera. RadarObject adds and removes
 * itself; AddObject takes a pooled icon sprite whose UV is picked from typesUV by type, and
 * RemoveObject hides it and returns it to the pool. Each Update projects every tracked object
 * through the main camera, clamps it inside the screen border, shrinks the icon the further it was
 * pulled in, and places it under an orthographic camera whose units match screen pixels.
 */
using UnityEngine;
using System.Collections.Generic;

class Radar : MonoBehaviour
{
    public Camera orthoCamera;

    public GameObject radarIcon;
    public Vector2 iconSize;

    public Vector2[] typesUV;

    readonly List<RadarObject> radarObjets = new List<RadarObject>();

    Vector3 screenSize;
    Vector3 halfScreenSize;
    Vector2 screenSizeSubHalf;
    public float iconScale = 0.5f;

    Vector3 screenToOrtho;
    float iconHalfSize;

    Camera mainCam;

    public static Radar instance;

    float defsize;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        useGUILayout = false;        
        defsize = Screen.width > 500 ? 1.7f : 0.85f;
        screenSize = new Vector2(Screen.width, Screen.height);
        halfScreenSize = screenSize * 0.5f;

        // An orthographic size of half the screen height makes one world unit one pixel, so screen
        // positions can be used directly after adding screenToOrtho.
        orthoCamera.orthographicSize = screenSize.y * 0.5f;        
        iconScale *= screenSize.x / 480.0f;
        iconHalfSize = iconSize.x * 0.5f * iconScale;
        mainCam = Camera.main;

        screenSizeSubHalf = new Vector2(screenSize.x - iconHalfSize, screenSize.y - iconHalfSize);

        screenToOrtho = orthoCamera.transform.position - halfScreenSize;
    }

    public void AddObject(RadarObject obj)
    {
        // Type 0 gets no icon; other types index typesUV as type - 1, so typesUV needs at least as
        // many entries as the largest type.
        if (obj.type == 0) return;
        radarObjets.Add(obj);        
        obj.sprite = CreateRadarIcon(typesUV[obj.type -1]);
    }

    public void RemoveObject(RadarObject obj)
    {
        radarObjets.Remove(obj);
        obj.sprite.sprite.hidden = true;
        ObjectPoolManager.DestroyPooled(obj.sprite.gameObject);
        obj.sprite = null;
    }

    SpriteComponent CreateRadarIcon(Vector2 uv)
    {
        GameObject radar = ObjectPoolManager.CreatePooled(radarIcon, radarIcon.transform.position, radarIcon.transform.rotation);
        SpriteComponent sprite = radar.GetComponent<SpriteComponent>();

        sprite.width = (int)iconSize.x;
        sprite.height = (int)iconSize.y;
        sprite.uvX = (int)uv.x;
        sprite.uvY = (int)uv.y;
        if(!sprite.inited)
            sprite.transform.localScale *= iconScale;

        radar.transform.position = new Vector3(100, 100, 100);
        sprite.Init();
        
        sprite.sprite.hidden = false;
        return sprite;
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0, count = radarObjets.Count; i < count; i++)
        {
            var obj = radarObjets[i];
            var screenPos = mainCam.WorldToScreenPoint(obj.mainObject.position);

            var oldPos = screenPos;

            // x is shifted left by the half size before clamping, y is not; both are kept at least
            // iconHalfSize inside each edge.
            screenPos.x = Mathf.Clamp(screenPos.x - iconHalfSize, iconHalfSize, screenSizeSubHalf.x);
            screenPos.y = Mathf.Clamp(screenPos.y, iconHalfSize, screenSizeSubHalf.y);

            // Distance pulled in shrinks the icon: with defsize 0.85, an object pulled 350 pixels
            // gives 0.85 - 0.35 = 0.5.
            var scalef = Mathf.Clamp01(defsize - Vector3.Distance(screenPos, oldPos) * 0.001f);

            screenPos.z = 20;

            obj.sprite.transform.localScale = new Vector3(scalef, scalef, 1f) * iconScale;
            obj.sprite.transform.position = screenToOrtho + screenPos;
            obj.sprite.sprite.Transform();
        }
    }
}
