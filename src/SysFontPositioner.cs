/*
 * Places a text object once at start, from a chosen anchor and an offset measured as a fraction of
 * the screen. The screen position is turned into local units through the camera's orthographic
 * size and aspect. Only the Left, Right and Ceter anchors move the object; the other anchors leave
 * its position as it is.
 */
using UnityEngine;

public class SysFontPositioner : MonoBehaviour {
    public Camera cam;
    public enum AnchorType { Ceter, Top, Left, Right, Bottom };
    public AnchorType anchor;
    public Vector2 offset;
    void Start () {
        Vector3 v = transform.localPosition;
        float screenHalfWidth = Screen.width * 0.5f;

        // multiplier = cameras physical real width in pixels to system coordinates:
        if (cam == null)
        cam = PixelPerfectResizer.instance.cam;
        float mw = (cam.orthographicSize*2000) * cam.aspect / cam.pixelWidth / 1000 * 3.43f;
        float mh = (cam.orthographicSize*2000) / cam.pixelHeight / 1000 * 3.43f;

        switch (anchor) {
            // Offset is in tenths of the screen, e.g. width 1000 and offset.x 1 gives (-500 + 100)
            // * mw, which is 400 pixels left of centre, scaled by mw.
            case AnchorType.Left: v.x = (-screenHalfWidth + (Screen.width * offset.x)*0.1f) * mw; break;
            case AnchorType.Right: v.x = (screenHalfWidth + (Screen.width * offset.x) * 0.1f) * mw; break; 
            // Centre is the only anchor that sets y as well.
            case AnchorType.Ceter:v.x = (Screen.width * offset.x)*0.1f * mw;
                                  v.y = (Screen.height * offset.y)*0.1f * mh;
                                  break;
        }
        transform.localPosition = v;
    }
}
