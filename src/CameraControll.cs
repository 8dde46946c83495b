/*
 * Follow camera for the player. Each frame it moves toward a point offset by height and distance
 * behind the target, clamped to a rectangle around center, and then adds random shake whose
 * strength other code sets through the static shakeInt. The Quit event zeroes the follow speed,
 * and Zooming keeps lowering height and distance to close in.
 */
using UnityEngine;
using System.Collections;

public class CameraControll : MonoBehaviour
{
    public static CameraControll camControll;
	[HideInInspector]
    public Transform target;

    public float distance = 3f;
    public float height = 3f;
    public float speed = 2f;
    public Vector2 center, region;
    public static float shakeInt;

    private float decrease = 2f;
    private float magnitude = 1f;
    private Transform thisTransform;
    private Vector3 wantedPosition;

    void Awake()
    {
        camControll = this;
        shakeInt = 0;
        EventManager.AddListener("Quit", OnGameQuit);
    }

    void Start()
    {
        MusicPlay.getInstance().setAudioSourceVol("bkgMusic", 1, 0);
        thisTransform = transform;
        target = PlayerController.instance.transform;
        // On 1024-pixel-wide screens the camera sits 4.5 units farther back and 3 units higher.
        if ( Screen.width == 1024 ) {
			distance += 4.5f; 
			height += 3f;
		}
    }
    void Update()
    {
        if (!target || Game.instance.pause)
        {
            return;
        }
        wantedPosition = target.position + new Vector3(0, height, -distance);
        wantedPosition.x = Mathf.Clamp(wantedPosition.x, center.x - region.x, center.x + region.x);
        // The z bounds are shifted by distance because the camera stands that far behind the
        // target. For example, center.y 0, region.y 10 and distance 3 keep the camera z within
        // -13..7.
        wantedPosition.z = Mathf.Clamp(wantedPosition.z, center.y - region.y - distance, center.y + region.y - distance);
        thisTransform.position = Vector3.Lerp(thisTransform.position, wantedPosition, Time.deltaTime * speed);
        Shake();
    }
    void Shake() 
    {
        if (shakeInt < 0)
        {
            shakeInt = 0;
        }
        if (shakeInt != 0)
        {
            // Decay is proportional to the current value, so shake fades exponentially. With
            // decrease 2 at 60 fps, each frame removes about 3% of it.
            shakeInt -= decrease * shakeInt * Time.deltaTime;
        }
        if (shakeInt > 0)
        {
            float x = Random.Range(-magnitude * shakeInt, magnitude * shakeInt);
            float y = Random.Range(-magnitude * shakeInt, magnitude * shakeInt);
            float z = Random.Range(-magnitude * shakeInt, magnitude * shakeInt);

            Vector3 randPos = new Vector3(x, y, z);

            thisTransform.position += randPos;
        }
    }

    public void Zooming()
    {
        StartCoroutine(ZoomIN());
    }
    private void OnGameQuit()
    {
        speed = 0f;
        EventManager.RemoveListener("Quit", OnGameQuit);
    }

    IEnumerator ZoomIN()
    {
        speed = 0.2f;
        while (true)
        {
            height -= 0.04f;
            distance -= 0.04f;
            Vector3 targetDir = target.position - thisTransform.position;
            yield return null;
        }
    }

    void OnDestroy()
    {
        EventManager.RemoveListener("Quit", OnGameQuit);
    }
}
