// Stand-in for Unity's static services (Application, Time, Screen, Resources, PlayerPrefs, Debug), its blank art assets
// (textures, materials, fonts, clips, sprites), yield instructions and attributes. Art holds values and draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public enum RuntimePlatform
	{
		Android = 11
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		Japanese = 22,
		Korean = 23,
		Russian = 30
	}

	public static class Application
	{
		internal static string s_loadedLevelName = "";

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// Built under the system temp folder in this stub; in Unity, dataPath is the folder
		/// holding the running game's data.
		/// </summary>
		public static string dataPath => System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game", "Assets");

		public static string loadedLevelName => s_loadedLevelName;

		/// <summary>
		/// This stub always answers Android, whatever the host runs on; Unity reports the actual
		/// platform.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;

		public static SystemLanguage systemLanguage => Engine.language;

		public static void LoadLevel(string name)
		{
			Engine.RequestScene(name);
		}

		public static void OpenURL(string url)
		{
			// This stub only logs the URL; Unity hands it to the system to open.
			Debug.Log("Application.OpenURL(" + url + ")");
		}

		public static void CaptureScreenshot(string filename)
		{
			// This stub only logs the file name and writes no image, unlike Unity.
			Debug.Log("Application.CaptureScreenshot(" + filename + ")");
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit()");
			Engine.HasQuit = true;
		}
	}

	public static class Time
	{
		static float s_timeScale = 1f;

		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		public static float realtimeSinceStartup { get; private set; }

		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value; }
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * s_timeScale;
			time += deltaTime;
			// Here realtimeSinceStartup grows by the unscaled step the host passes in, not by the
			// wall clock as in Unity, so it stays in step with the simulated frames.
			realtimeSinceStartup += dt;
		}

		internal static void Reset()
		{
			s_timeScale = 1f;
			time = 0f;
			deltaTime = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 800;

		public static int height { get; private set; } = 480;

		public static int sleepTimeout { get; set; } = -1;

		internal static void Set(int w, int h)
		{
			width = w;
			height = h;
		}
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Engine.Resource(path);
			if (o is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
				return go.GetComponent(systemTypeInstance);
			if (o != null)
				return systemTypeInstance.IsInstanceOfType(o) ? o : null;
			// A path with nothing registered still gives blank art here, named after the last path
			// segment (Load<Texture2D>("ui/bg") gives a 64 by 64 texture named "bg"); Unity
			// returns null for a missing resource.
			if (systemTypeInstance == typeof(Texture) || systemTypeInstance == typeof(Texture2D))
				return new Texture2D(64, 64) { name = Name(path) };
			if (systemTypeInstance == typeof(Material) || systemTypeInstance == typeof(Font) || systemTypeInstance == typeof(AudioClip)
				|| systemTypeInstance == typeof(Sprite))
			{
				Object art = (Object)Activator.CreateInstance(systemTypeInstance, true);
				art.name = Name(path);
				return art;
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> found = new List<Object>();
			foreach (KeyValuePair<string, Object> kv in Engine.Resources())
				if (kv.Key.StartsWith(path + "/") && systemTypeInstance.IsInstanceOfType(kv.Value))
					found.Add(kv.Value);
			Object[] result = (Object[])Array.CreateInstance(systemTypeInstance, found.Count);
			for (int i = 0; i < found.Count; i++)
				result[i] = found[i];
			return result;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Unloads nothing in this stub.
			return new AsyncOperation();
		}

		static string Name(string path)
		{
			return path.Substring(path.LastIndexOf('/') + 1);
		}
	}

	/// <summary>The device's preference store, in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static void SetInt(string key, int value)
		{
			s_values[key] = value;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			s_values[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return s_values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			s_values.Remove(key);
		}
	}

	public static class Debug
	{
		static void Write(string line)
		{
			Engine.Log.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message)
		{
			Write(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Write("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Write("Exception: " + exception);
		}
	}

	public class Texture : Object
	{
		internal int m_width = 64;
		internal int m_height = 64;

		public int width => m_width;

		public int height => m_height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture { get; set; }

		public int renderQueue { get; set; }

		public void SetColor(string propertyName, Color color)
		{
			m_colors[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_colors.TryGetValue(propertyName, out c) ? c : new Color(1f, 1f, 1f, 1f);
		}
	}

	public class Font : Object
	{
		public Material material { get; set; }
	}

	public class AnimationClip : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_type;

		public RequireComponent(Type requiredComponent)
		{
			m_type = requiredComponent;
		}
	}
}
