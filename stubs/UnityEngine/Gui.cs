// Stands in for Unity's legacy GUI layer: GUIElement/GUITexture/GUIText (hold values, pixel hit test, OnMouseDown)
// and immediate-mode GUI with Event, GUISkin, GUIStyle (draws nothing; GUI.Button answers the frame's press).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		mouseDown = 0,
		Repaint = 7
	}

	public enum FontStyle
	{
		Normal = 0
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerRight = 8
	}

	public enum TextAlignment
	{
		Center = 1
	}

	public class GUIElement : Behaviour
	{
		internal virtual Rect PixelInset { get { return new Rect(0f, 0f, 0f, 0f); } }

		// Screen pixels, origin bottom-left; position/scale are viewport units of the transform.
		public bool HitTest(Vector3 screenPosition)
		{
			float sw = Screen.width, sh = Screen.height;
			Vector3 pos = transform.position;
			Vector3 scale = transform.localScale;
			Rect inset = PixelInset;
			float x = pos.x * sw - scale.x * sw * 0.5f + inset.x;
			float y = pos.y * sh - scale.y * sh * 0.5f + inset.y;
			float w = scale.x * sw + inset.width;
			float h = scale.y * sh + inset.height;
			return screenPosition.x >= x && screenPosition.x < x + w && screenPosition.y >= y && screenPosition.y < y + h;
		}

		// A press (mouse, or a touch simulating it) that began this frame goes to the topmost GUIElement under it.
		internal static void SendMouseEvents()
		{
			if (!Input.GetMouseButtonDown(0))
				return;
			Vector3 point = Input.mousePosition;
			GUIElement top = null;
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (GUIElement element in go.GetComponents<GUIElement>())
				{
					if (element.enabled && element.HitTest(point) && (top == null || element.transform.position.z > top.transform.position.z))
						top = element;
				}
			}
			if (top == null)
				return;
			foreach (MonoBehaviour behaviour in top.gameObject.GetComponents<MonoBehaviour>())
				Engine.SendTo(behaviour, "OnMouseDown", null, false);
		}
	}

	public sealed class GUITexture : GUIElement
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
		public Texture texture { get; set; }

		internal override Rect PixelInset { get { return pixelInset; } }
	}

	public sealed class GUIText : GUIElement
	{
		Material textMaterial;

		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public Vector2 pixelOffset { get; set; }

		public Material material
		{
			get
			{
				if (textMaterial == null)
					textMaterial = new Material();
				return textMaterial;
			}
			set { textMaterial = value; }
		}
	}

	public sealed class Event
	{
		public static Event current { get; set; }

		public EventType type { get; set; }
		public Vector2 mousePosition { get; set; }

		// GUI space: origin top-left, y down.
		internal static Event ForFrame()
		{
			if (!Input.GetMouseButtonDown(0))
				return new Event { type = EventType.Repaint };
			Vector3 p = Input.mousePosition;
			return new Event { type = EventType.MouseDown, mousePosition = new Vector2(p.x, Screen.height - p.y) };
		}
	}

	public sealed class GUIStyle
	{
		public static GUIStyle none { get; } = new GUIStyle();

		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
	}

	public sealed class GUISkin : ScriptableObject
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public Font font { get; set; }

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style;
			if (!styles.TryGetValue(styleName, out style))
				styles[styleName] = style = new GUIStyle();
			return style;
		}
	}

	public class GUI
	{
		static GUISkin guiSkin;

		public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public static Color contentColor { get; set; } = new Color(1f, 1f, 1f, 1f);
		public static int depth { get; set; }

		public static GUISkin skin
		{
			get
			{
				if (guiSkin == null)
					guiSkin = new GUISkin();
				return guiSkin;
			}
		}

		/// <summary>
		/// The image and style are ignored, and the button answers the frame's MouseDown; Unity's
		/// GUI.Button reports a click when the press is released over it.
		/// </summary>
		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			Event e = Event.current;
			return e != null && e.type == EventType.MouseDown && position.Contains(e.mousePosition);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void Label(Rect position, string text)
		{
		}

		/// <summary>
		/// This stub moves no coordinates, so later Button rectangles stay in screen space; in
		/// Unity, controls inside a group are placed relative to the group's rectangle.
		/// </summary>
		public static void BeginGroup(Rect position)
		{
		}

		public static void EndGroup()
		{
		}
	}
}
