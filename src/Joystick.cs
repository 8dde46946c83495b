/*
 * Turns touches inside a screen zone into a stick offset from a center point, limited to a radius,
 * and moves the knob texture to match. Start converts the center, zone and radius from a 480x320
 * layout to the real screen. Update then latches a finger, counts quick taps and resets the stick
 * when that finger lifts or no touches remain. An instance flagged as the right stick also watches
 * a top-right pause area and ignores stick input while a pause tap is in progress.
 */
using System;
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public GUITexture jtexture;
    public GUITexture backtexture;
    public Vector2 center;
    public Rect touchZone;
    public Vector2 position;
    public float sensivity = 1.0f;
    public int tapCount;
    /// <summary>
    /// A value of -1 means no finger is latched; ResetJoystick puts it back to -1.
    /// </summary>
    private int lastFingerId = -1;
    /// <summary>
    /// A new latch within this many seconds of the previous one adds to tapCount instead of
    /// restarting it at 1.
    /// </summary>
    private static float tapTimeDelta = 0.3f;
    public float radius;
    [HideInInspector]
    public bool isTouched = false;
    public bool isRjoystick = false;
    private float tapTimeWindow;
    private Vector2 fingerDownPosition;
    private float fingerDownTime;
    private Transform gui;
    /// <summary>
    /// curentColor starts as transparent black, and Update eases it toward one of these two colors,
    /// so both textures fade in.
    /// </summary>
    private Color baseColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    private Color fadeColor = new Color(.25f, .25f, .25f, .25f);
    private Color curentColor;

    private Vector3 defaultPos;
    private Vector2 guiTouchOffset;
    private Vector2 guiCenter;

    private Rect pauseZone;

    void Start()
    {
        // Offset that centers the knob on its anchor; Update adds the stick position to it to
        // place the knob.
        defaultPos = new Vector3(-jtexture.pixelInset.width * 0.5f + 1, -jtexture.pixelInset.height * 0.5f);
        jtexture.color = backtexture.color = baseColor;

        // Center values are authored for a 480x320 screen; for example, x = 60 on a 960-wide
        // screen becomes 120.
        center.x = (center.x / 480) * Screen.width;
        center.y = (center.y / 320) * Screen.height;

        Vector2 screenRes = new Vector2(Screen.width, Screen.height);
        Vector2 scale = new Vector2(screenRes.x / 480, screenRes.y / 320);

        //fix for 1024
        if (Screen.height == 768)
        {
            // On 768-high screens the scaled center is replaced by fixed pixel positions, with one
            // position for each side's stick.
            center.x = 130.0f;
            center.y = 120.0f;
            if (isRjoystick)
            {
                center.x = 900.0f;
                center.y = 120.0f;
            }
        }

        RlastTimeTouch = 20.0f;

        touchZone = new Rect(touchZone.x * scale.x, touchZone.y * scale.y, touchZone.width * scale.x, touchZone.height * scale.y);
        // The radius scales by the horizontal factor only, while the zone scales on each axis
        // separately.
        radius *= scale.x;

        // The pause area is the top-right block, 10% of screen width by 14% of height, because
        // touch positions start at the bottom-left.
        pauseZone = new Rect(Screen.width - (Screen.width * 0.1f), Screen.height - (Screen.height * 0.14f), Screen.width * 0.1f, Screen.height * 0.14f);
    }

    private void ResetJoystick()
    {
        jtexture.pixelInset = new Rect(defaultPos.x,
            defaultPos.y,
            jtexture.pixelInset.width,
            jtexture.pixelInset.height);

        position = Vector2.zero;

        lastFingerId = -1;

        isTouched = false;
    }

    private bool IsFingerDown()
    {
        return (lastFingerId != -1);
    }

    private void LatchedFinger(int fingerId)
    {
        // Resets the stick only when the given id is the latched finger; any other id is ignored.
        if (lastFingerId == fingerId) ResetJoystick();
    }

    private static float LlastTimeTouch, RlastTimeTouch;
    private bool pauseTouched = false;

    void Update()
    {
        // Lerping by Time.deltaTime covers only part of the gap each frame, so the color eases
        // instead of snapping.
        curentColor = Color.Lerp(curentColor, isTouched ? fadeColor : baseColor, Time.deltaTime);
        jtexture.color = backtexture.color = curentColor;

        // Only the right stick checks the pause area, so a touch on it is handled once.
        if (isRjoystick && !Game.instance.pause)
        {
            foreach (var touch in Input.touches)
            {
                // Any finger lifting clears both pause guards, so stick input resumes on the next
                // frame.
                if (touch.phase == TouchPhase.Ended)
                {
                    Game.justExitedFromPause = false;
                    pauseTouched = false;
                }

                // A new touch in the pause area pauses the game, and the return skips stick
                // handling for that frame.
                if (!Game.instance.pause && touch.phase == TouchPhase.Began && pauseZone.Contains(touch.position))
                {
                    pauseTouched = true;
                    Game.instance.PauseGame();
                    return;
                }
            }

            // The stick stays idle after a pause tap or a resume until some finger lifts, so the
            // tap that paused or resumed the game never moves it.
            if (Game.justExitedFromPause || pauseTouched)
                return;
        }

        // tapTimeWindow counts down each frame; once it runs out, tapCount goes back to 0.
        int count = Input.touchCount;

        //Timer used to determine a tap.
        if (tapTimeWindow > 0)
            tapTimeWindow -= Time.deltaTime;
        else
            tapCount = 0;
        //Timer end

        if (count == 0)
        {
            // With no touches at all, the knob snaps back and the latch is released.
            ResetJoystick();
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                Touch touch = Input.GetTouch(i);

                Vector2 guiTouchPos = touch.position;

                bool shouldLatchFinger = false;
                if (touchZone.Contains(guiTouchPos))
                {
                    shouldLatchFinger = true;
                }

                // Any in-zone touch whose id differs from the latched one takes the latch, so a
                // second finger in the zone takes the stick from the first.
                if (shouldLatchFinger)
                {
                    //If last finger is not assigned then we set it.
                    if (lastFingerId == -1 || lastFingerId != touch.fingerId)
                    {
                        lastFingerId = touch.fingerId;
                        //If timer has not expired then it's a tap.
                        if (tapTimeWindow > 0)
                            tapCount++;
                        else
                        {
                            //If it's the first tap then we start the timer.
                            tapCount = 1;
                            // The first tap opens the window; more latches before it expires raise
                            // tapCount.
                            tapTimeWindow = tapTimeDelta;
                        }
                    }
                }
                if (lastFingerId == touch.fingerId)
                {
                    isTouched = true;
                    //Output Tap info
                    if (touch.tapCount > tapCount)
                    {
                        // The system's own tap count replaces ours when it is higher.
                        tapCount = touch.tapCount;
                    }
                    Vector2 unclamped = (guiTouchPos - center);
                    // Example: center (100,100), touch (160,180), offset (60,80) of length 100;
                    // with a radius of 50 it is clamped to (30,40).
                    position = Vector2.ClampMagnitude(unclamped, radius);

                    jtexture.pixelInset = new Rect(position.x + defaultPos.x,
                                                      position.y + defaultPos.y,
                                                      jtexture.pixelInset.width,
                                                      jtexture.pixelInset.height);

                    // When the latched finger lifts or is cancelled, the knob returns to its rest
                    // position.
                    if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
                    {
                        ResetJoystick();
                    }
                }
            }
        }
    }
}
