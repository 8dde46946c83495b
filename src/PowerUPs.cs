/*
 * Shows a power-up icon when a "BonusTaken" event names the minigun, fading it from opaque white
 * to transparent over ten seconds and then hiding it.
 */
using UnityEngine;
using System.Collections;

public class PowerUPs : MonoBehaviour
{
    public Vector2 pos;
    public SpriteComponent minigun;
    // Use this for initialization
    void Start()
    {
        EventManager.AddListener("BonusTaken", OnBonusTaken);
    }

    void OnBonusTaken(object bonusType)
    {
        // The payload is unboxed as int first, so the event must carry a boxed int, not a boxed
        // BonusType.
        var type = (BonusType)(int)bonusType;
        switch (type)
        {
            case BonusType.minigun:
                minigun.enabled = true;
                StartCoroutine(FadeOutIcon(minigun, 10));
                break;
        }
    }

    /// <summary>
    /// Waits for the frame end, unhides the sprite, then lerps its colour every frame until time
    /// exceeds duration; with duration 10, at time 5 alpha is 0.5.
    /// </summary>
    public static IEnumerator FadeOutIcon(SpriteComponent sprite, float duration)
    {
        yield return new WaitForEndOfFrame();
        sprite.sprite.hidden = false;
        var time = 0f;
        var endColor = sprite.color;
        endColor.a = 0;
        while (time / duration <= 1f)
        {
            sprite.color = Color.Lerp(Color.white, endColor, time / duration);
            sprite.sprite.SetColor(sprite.color);
            time += Time.deltaTime;
            yield return null;
        }
        sprite.sprite.hidden = true;
    }

    void OnDestroy()
    {
        EventManager.RemoveListener("BonusTaken", OnBonusTaken);
    }
}
