// Stands in for Unity's Input (touches, the mouse, keys) as on the phone: touches also simulate the mouse.
// The host or a test puts input in for the coming frames through Engine.Touch/Tap/Click/PressKey.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Ended = 3,
		Canceled = 4
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 deltaPosition { get; set; }
		public Vector2 position { get; set; }
	}

	public sealed class Input
	{
		// What was put in for one coming frame.
		class FrameInput
		{
			public readonly List<Touch> touches = new List<Touch>();
			public readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		}

		static readonly List<FrameInput> queued = new List<FrameInput>();
		static Touch[] currentTouches = new Touch[0];
		static Vector3 currentMousePosition;
		static readonly bool[] mouseDownNow = new bool[3];
		static readonly bool[] mouseUpNow = new bool[3];
		static readonly HashSet<KeyCode> keysDownNow = new HashSet<KeyCode>();

		public static int touchCount { get { return currentTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
		public static Vector3 mousePosition { get { return currentMousePosition; } }

		public static bool anyKeyDown
		{
			get { return keysDownNow.Count > 0 || mouseDownNow[0] || mouseDownNow[1] || mouseDownNow[2]; }
		}

		public static Touch GetTouch(int index)
		{
			return currentTouches[index];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return mouseDownNow[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return mouseUpNow[button];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDownNow.Contains(key);
		}

		// framesAhead 0 = the next frame.
		static void Put(int framesAhead, Action<FrameInput> put)
		{
			while (queued.Count <= framesAhead)
				queued.Add(new FrameInput());
			put(queued[framesAhead]);
		}

		internal static void PutTouch(int framesAhead, Vector2 position, TouchPhase phase, int fingerId)
		{
			Put(framesAhead, f => f.touches.Add(new Touch { fingerId = fingerId, tapCount = 1, phase = phase, position = position }));
		}

		internal static void PutKey(KeyCode key)
		{
			Put(0, f => f.keysDown.Add(key));
		}

		internal static void NextFrame()
		{
			FrameInput f = new FrameInput();
			if (queued.Count > 0)
			{
				f = queued[0];
				queued.RemoveAt(0);
			}

			Touch[] previous = currentTouches;
			Touch[] now = f.touches.ToArray();
			for (int i = 0; i < now.Length; i++)
			{
				now[i].deltaPosition = Vector2.zero;
				foreach (Touch old in previous)
				{
					if (old.fingerId == now[i].fingerId && now[i].phase != TouchPhase.Began)
						now[i].deltaPosition = now[i].position - old.position;
				}
			}
			currentTouches = now;

			for (int b = 0; b < 3; b++)
				mouseDownNow[b] = mouseUpNow[b] = false;

			// The first touch drives the mouse, as Input.simulateMouseWithTouches does on the device.
			if (now.Length > 0)
			{
				currentMousePosition = now[0].position;
				if (now[0].phase == TouchPhase.Began)
					mouseDownNow[0] = true;
				else if (now[0].phase == TouchPhase.Ended || now[0].phase == TouchPhase.Canceled)
					mouseUpNow[0] = true;
			}

			keysDownNow.Clear();
			keysDownNow.UnionWith(f.keysDown);
		}

		internal static void ResetState()
		{
			queued.Clear();
			currentTouches = new Touch[0];
			currentMousePosition = Vector3.zero;
			for (int b = 0; b < 3; b++)
				mouseDownNow[b] = mouseUpNow[b] = false;
			keysDownNow.Clear();
		}
	}

	public static partial class Engine
	{
		// A touch in the next frame only (a held finger is put in again each frame, e.g. as Moved or Stationary).
		public static void Touch(Vector2 position, TouchPhase phase = TouchPhase.Began, int fingerId = 0)
		{
			Input.PutTouch(0, position, phase, fingerId);
		}

		// A touch that begins next frame and ends the frame after, at the same place.
		public static void Tap(Vector2 position)
		{
			Input.PutTouch(0, position, TouchPhase.Began, 0);
			Input.PutTouch(1, position, TouchPhase.Ended, 0);
		}

		// The key is down (GetKeyDown) in the next frame.
		public static void PressKey(KeyCode key)
		{
			Input.PutKey(key);
		}
	}
}
