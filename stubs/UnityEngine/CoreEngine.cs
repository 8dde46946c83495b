// Stand-in for the Unity player's frame loop: the life cycle of scripts (Awake, OnEnable, Start, Update, OnGUI,
// OnDisable, OnDestroy), messages found by name, Invoke, coroutines, deferred Destroy, Instantiate, scene switches,
// and Engine: the driving members a host or a test uses (not Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static bool s_makingPrefab;
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_deferredAwake = new List<MonoBehaviour>();
		static int s_deferDepth;
		static readonly List<Action> s_later = new List<Action>();
		static readonly List<Object> s_toDestroy = new List<Object>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Object> s_prefabs = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo[]> s_methods = new Dictionary<string, MethodInfo[]>();
		static string s_pendingScene;

		/// <summary>Every line given to Debug.</summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>Builds a scene's objects when Application.LoadLevel switches to it.</summary>
		public static Action<string> SceneBuilder;

		/// <summary>Set by Application.Quit.</summary>
		public static bool HasQuit { get; internal set; }

		/// <summary>The device's language, as Application.systemLanguage reports it.</summary>
		public static SystemLanguage language = SystemLanguage.Chinese;

		class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public float repeat;
		}

		/// <summary>Back to a new run: every object destroyed (OnDestroy sent), no prefabs, no stored prefs, time zero, default screen.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (go.transform.m_parent == null)
					DestroyNow(go);
			s_objects.Clear();
			s_deferredAwake.Clear();
			s_deferDepth = 0;
			s_later.Clear();
			s_toDestroy.Clear();
			s_invokes.Clear();
			s_coroutines.Clear();
			s_prefabs.Clear();
			s_pendingScene = null;
			s_makingPrefab = false;
			Log.Clear();
			SceneBuilder = null;
			HasQuit = false;
			language = SystemLanguage.Chinese;
			Application.s_loadedLevelName = "";
			Application.targetFrameRate = -1;
			Time.Reset();
			Screen.Set(800, 480);
			Screen.sleepTimeout = -1;
			PlayerPrefs.s_values.Clear();
			Random.ResetState();
			Input.ResetState();
			Physics.ResetState();
			WWW.ResetState();
			Social.ResetState();
			AndroidJavaObject.ResetState();
		}

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Step(float dt = 1f / 30f)
		{
			Time.Advance(dt);
			Input.NextFrame();
			Action[] later = s_later.ToArray();
			s_later.Clear();
			foreach (Action a in later)
				Guard(a);
			RunStarts();
			GUIElement.SendMouseEvents();
			// Only Update is sent each frame in this stub; FixedUpdate and LateUpdate, which Unity
			// also calls on every enabled script, are never sent.
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.m_started)
					SendTo(mb, "Update", null, false);
			Physics.UpdateTriggers();
			Physics.UpdateParticles();
			RunInvokes();
			RunCoroutines(false);
			Camera.UpdateVisibility();
			// OnGUI gets one call per frame here, with one shared event from Event.ForFrame; Unity
			// calls OnGUI several times a frame, at least once for layout and once for repaint
			// plus once per input event.
			Event frameEvent = Event.ForFrame();
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (!mb.m_started || Method(mb.GetType(), "OnGUI") == null)
					continue;
				Event.current = frameEvent;
				SendTo(mb, "OnGUI", null, false);
			}
			RunCoroutines(true);
			RunDestroys();
			if (s_pendingScene != null)
				SwitchScene();
		}

		/// <summary>Runs frames for the given seconds of game time.</summary>
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0f; t < seconds && !HasQuit; t += dt)
				Step(dt);
		}

		/// <summary>Runs build with Awake held back until it returns, as a scene's objects all exist before the first Awake.</summary>
		public static void Build(Action build)
		{
			s_deferDepth++;
			try
			{
				build();
			}
			finally
			{
				s_deferDepth--;
			}
			WakeHeld();
		}

		static void WakeHeld()
		{
			if (s_deferDepth > 0)
				return;
			MonoBehaviour[] held = s_deferredAwake.ToArray();
			s_deferredAwake.Clear();
			foreach (MonoBehaviour mb in held)
				if (mb && mb.gameObject.activeInHierarchy)
					Wake(mb);
		}

		/// <summary>Makes an asset object outside the scene: its scripts get no messages; Instantiate makes live copies.</summary>
		public static GameObject NewPrefab(string name)
		{
			s_makingPrefab = true;
			try
			{
				return new GameObject(name);
			}
			finally
			{
				s_makingPrefab = false;
			}
		}

		/// <summary>What Resources.Load answers for path.</summary>
		public static void RegisterPrefab(string path, Object prefab)
		{
			s_prefabs[path] = prefab;
		}

		internal static Object Resource(string path)
		{
			Object o;
			return s_prefabs.TryGetValue(path, out o) ? o : null;
		}

		internal static IEnumerable<KeyValuePair<string, Object>> Resources()
		{
			return s_prefabs;
		}

		/// <summary>Loads a scene now, as Application.LoadLevel does at the end of a frame.</summary>
		public static void LoadScene(string name)
		{
			s_pendingScene = name;
			SwitchScene();
		}

		internal static void Later(Action a)
		{
			s_later.Add(a);
		}

		internal static void Register(GameObject go)
		{
			if (!go.m_isPrefab)
				s_objects.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed)
					yield return go;
		}

		internal static void RequestScene(string name)
		{
			s_pendingScene = name;
		}

		static void SwitchScene()
		{
			string name = s_pendingScene;
			s_pendingScene = null;
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.m_parent == null && !go.m_dontDestroy)
					DestroyNow(go);
			s_toDestroy.Clear();
			Application.s_loadedLevelName = name;
			Debug.Log("Loaded scene " + name);
			if (SceneBuilder != null)
				Build(() => SceneBuilder(name));
			// The load ends its frame: objects destroyed in the new scene's Awake go now, before any Start.
			RunDestroys();
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour mb && mb.m_enabled && !mb.m_destroyed && mb.m_awoken)
						list.Add(mb);
			}
			return list;
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb.m_started || !mb || !mb.isActiveAndEnabled)
					continue;
				mb.m_started = true;
				SendTo(mb, "Start", null, false);
			}
		}

		// ---- components and activation ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(req.m_type) == null)
					AddComponent(go, req.m_type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			if (c is MonoBehaviour mb && !go.m_isPrefab && go.activeInHierarchy)
			{
				if (s_deferDepth > 0)
					s_deferredAwake.Add(mb);
				else
					Wake(mb);
			}
			return c;
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				SendTo(mb, "Awake", null, false);
			}
			if (mb && mb.m_enabled && mb.gameObject.activeInHierarchy)
				SendTo(mb, "OnEnable", null, false);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb.m_awoken && mb.gameObject.activeInHierarchy)
				SendTo(mb, b.m_enabled ? "OnEnable" : "OnDisable", null, false);
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			if (go.m_isPrefab)
				return;
			bool now = go.activeInHierarchy;
			if (now == wasActive)
				return;
			if (!now)
				Camera.Deactivated();
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			CollectScripts(go, scripts, !now);
			foreach (MonoBehaviour mb in scripts)
			{
				if (now)
				{
					if (s_deferDepth > 0 && !mb.m_awoken)
						s_deferredAwake.Add(mb);
					else if (mb.gameObject.activeInHierarchy)
						Wake(mb);
				}
				else
				{
					StopCoroutines(mb);
					if (mb.m_awoken && mb.m_enabled)
						SendTo(mb, "OnDisable", null, false);
				}
			}
		}

		static void CollectScripts(GameObject go, List<MonoBehaviour> scripts, bool includeInactive)
		{
			if (!includeInactive && !go.m_activeSelf)
				return;
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed)
					scripts.Add(mb);
			foreach (Transform child in go.transform.m_children.ToArray())
				CollectScripts(child.gameObject, scripts, includeInactive);
		}

		// ---- destroy ----

		internal static void DestroyLater(Object obj)
		{
			if (obj is null)
				return;
			s_toDestroy.Add(obj);
		}

		static void RunDestroys()
		{
			Object[] due = s_toDestroy.ToArray();
			s_toDestroy.Clear();
			foreach (Object d in due)
				DestroyNow(d);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_children.ToArray())
					DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.m_components.ToArray())
					DestroyComponent(c, active);
				go.m_destroyed = true;
				if (go.transform.m_parent != null)
					go.transform.m_parent.m_children.Remove(go.transform);
				s_objects.Remove(go);
			}
			else if (obj is Component comp)
			{
				DestroyComponent(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.m_components.Remove(comp);
			}
			else
			{
				obj.m_destroyed = true;
			}
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.m_destroyed)
				return;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb);
				CancelInvoke(mb, null);
				if (mb.m_awoken && active && mb.m_enabled)
					SendTo(mb, "OnDisable", null, false);
				if (mb.m_awoken)
					SendTo(mb, "OnDestroy", null, false);
			}
			c.m_destroyed = true;
		}

		// ---- find ----

		internal static Object[] FindAll(Type type, bool includeInactive)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in SceneObjects())
			{
				if (!includeInactive && !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c) && !c.m_destroyed)
						found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result[i] = found[i];
			return result;
		}

		// ---- instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, null, true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> made = new List<Component>();
			GameObject root;
			s_deferDepth++;
			try
			{
				root = CopyTree(source, null, map, made);
				root.name = source.name + "(Clone)";
				if (position.HasValue)
					root.transform.m_localPosition = position.Value;
				if (rotation.HasValue)
					root.transform.m_localRotation = rotation.Value;
				foreach (Component c in made)
					CopyFields(FindKey(map, c), c, map, IsEngineType(c.GetType()));
			}
			finally
			{
				s_deferDepth--;
			}
			WakeHeld();
			if (original is GameObject)
				return root;
			return map[original];
		}

		static Object FindKey(Dictionary<Object, Object> map, Object value)
		{
			foreach (KeyValuePair<Object, Object> kv in map)
				if (ReferenceEquals(kv.Value, value))
					return kv.Key;
			return null;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject go = new GameObject(src.name);
			go.m_activeSelf = src.m_activeSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			Transform t = go.transform;
			map[src.transform] = t;
			t.m_localPosition = src.transform.m_localPosition;
			t.m_localRotation = src.transform.m_localRotation;
			t.m_localScale = src.transform.m_localScale;
			if (parent != null)
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				if (c is Behaviour b)
					((Behaviour)copy).m_enabled = b.m_enabled;
				go.m_components.Add(copy);
				map[c] = copy;
				made.Add(copy);
				if (copy is MonoBehaviour mb && go.activeInHierarchy)
					s_deferredAwake.Add(mb);
			}
			foreach (Transform child in src.transform.m_children)
				CopyTree(child.gameObject, t, map, made);
			return go;
		}

		static bool IsEngineType(Type t)
		{
			string asm = t.Assembly.GetName().Name;
			return asm == "UnityEngine" || asm == "Assembly-CSharp-firstpass";
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
				return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
				return false;
			Type t = f.FieldType;
			return !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface && !t.IsPointer
				&& !(t.IsGenericType && t.GetGenericTypeDefinition() != typeof(List<>));
		}

		static IEnumerable<FieldInfo> Fields(Type type, bool all)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
				&& t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (all ? !f.IsStatic : IsSerialized(f))
						yield return f;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, bool all)
		{
			foreach (FieldInfo f in Fields(from.GetType(), all))
				f.SetValue(to, CopyValue(f.GetValue(from), map, all ? 1 : 4));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
				return v;
			if (v is Object o)
			{
				Object mapped;
				return map != null && map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (depth <= 0)
				return v;
			if (v is Array arr)
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(arr.GetValue(i), map, depth - 1), i);
				return copy;
			}
			if (v is IDictionary dict && v.GetType().IsGenericType)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(v.GetType());
				foreach (DictionaryEntry e in dict)
					copy[e.Key] = e.Value;
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map, depth - 1));
				return copy;
			}
			Type t = v.GetType();
			if (t.IsSerializable && !t.IsValueType || t.IsValueType && t.IsSerializable && !IsEngineType(t))
			{
				object copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsNotSerialized)
						f.SetValue(copy, CopyValue(f.GetValue(v), map, depth - 1));
				return copy;
			}
			return v;
		}

		// ---- blank placeholders ----

		/// <summary>Fills each null scene reference of c with a blank placeholder, as an unwritten scene would have assigned it.</summary>
		public static T Fill<T>(T c) where T : Component
		{
			FillObject(c, 3);
			return c;
		}

		static void FillObject(object target, int depth)
		{
			IEnumerable<FieldInfo> fields = target is Object
				? Fields(target.GetType(), false)
				: target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
			foreach (FieldInfo f in fields)
			{
				if (f.IsInitOnly || f.IsNotSerialized)
					continue;
				object v = f.GetValue(target);
				if (v == null || v is Object o && !o)
					f.SetValue(target, Blank(f.FieldType, f.Name, depth));
				else if (v is Array arr && depth > 0)
				{
					for (int i = 0; i < arr.Length; i++)
						if (arr.GetValue(i) == null)
							arr.SetValue(Blank(arr.GetType().GetElementType(), f.Name + i, depth - 1), i);
						else if (!(arr.GetValue(i) is Object) && arr.GetType().GetElementType().IsClass
							&& arr.GetType().GetElementType().IsSerializable && !(arr.GetValue(i) is string))
							FillObject(arr.GetValue(i), depth - 1);
				}
				else if (!(v is Object) && !(v is string) && f.FieldType.IsClass && f.FieldType.IsSerializable && depth > 0
					&& !(v is Array) && !(v is IList))
					FillObject(v, depth - 1);
			}
		}

		static object Blank(Type t, string name, int depth)
		{
			if (t == typeof(string))
				return "";
			if (t.IsArray)
				return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(t);
			if (t == typeof(GameObject))
				return new GameObject(name);
			if (t == typeof(Transform))
				return new GameObject(name).transform;
			if (t == typeof(Texture) || t == typeof(Texture2D))
				return new Texture2D(64, 64) { name = name };
			if (t == typeof(Material))
				return new Material { name = name, mainTexture = new Texture2D(64, 64) };
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (t.IsAbstract || typeof(Collider).IsAssignableFrom(t))
					return null;
				if (!IsEngineType(t))
				{
					Object existing = FindAll(t, true) is Object[] all && all.Length > 0 ? all[0] : null;
					if (existing)
						return existing;
				}
				GameObject holder = new GameObject(name);
				if (typeof(GUIElement).IsAssignableFrom(t))
					holder.transform.localScale = new Vector3(0f, 0f, 0f);
				Component c = holder.AddComponent(t);
				if (c is GUITexture gt)
					gt.texture = new Texture2D(64, 64) { name = name };
				if (!IsEngineType(t) && depth > 0)
					FillObject(c, depth - 1);
				return c;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (t.IsAbstract || typeof(ScriptableObject).IsAssignableFrom(t))
					return null;
				Object asset = (Object)Activator.CreateInstance(t, true);
				asset.name = name;
				return asset;
			}
			if (t.IsClass && t.IsSerializable && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null && depth > 0)
			{
				object o = Activator.CreateInstance(t);
				FillObject(o, depth - 1);
				return o;
			}
			return null;
		}

		// ---- messages ----

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] found;
			if (s_methods.TryGetValue(key, out found))
				return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
			{
				List<MethodInfo> list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
						list.Add(m);
				if (list.Count > 0)
				{
					found = list.ToArray();
					break;
				}
			}
			s_methods[key] = found;
			return found;
		}

		static MethodInfo Method(Type type, string name)
		{
			MethodInfo[] ms = Methods(type, name);
			return ms.Length > 0 ? ms[0] : null;
		}

		static MethodInfo Pick(MethodInfo[] candidates, object arg, bool hasArg)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in candidates)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
					none = none ?? m;
				else if (hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
					return m;
			}
			return none;
		}

		/// <summary>Calls the named message method of target, if it has one; exceptions are logged. Returns whether one was found.</summary>
		internal static bool SendTo(Object target, string method, object arg, bool hasArg)
		{
			MethodInfo m = Pick(Methods(target.GetType(), method), arg, hasArg);
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (result is IEnumerator routine && target is MonoBehaviour mb)
					StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static bool SendMessage(GameObject go, string method, object value, bool hasArg, SendMessageOptions options)
		{
			bool found = false;
			if (go.activeInHierarchy)
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_destroyed)
						found |= SendTo(mb, method, value, hasArg);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
			return found;
		}

		static void Guard(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { target = mb, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			s_invokes.RemoveAll(e => e.target == (object)mb && (method == null || e.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return s_invokes.Exists(e => e.target == (object)mb && e.method == method);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(e) || e.time > Time.time)
					continue;
				if (!e.target)
				{
					s_invokes.Remove(e);
					continue;
				}
				if (e.repeat > 0f)
					e.time += e.repeat;
				else
					s_invokes.Remove(e);
				SendTo(e.target, e.method, null, false);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_owner = mb;
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (co.m_owner == (object)mb)
				{
					co.m_done = true;
					s_coroutines.Remove(co);
				}
		}

		static void Advance(Coroutine co)
		{
			co.m_wait = null;
			co.m_endOfFrame = false;
			while (co.m_stack.Count > 0)
			{
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					moved = false;
					co.m_stack.Clear();
					break;
				}
				if (co.m_done)
					return;
				if (!moved)
				{
					co.m_stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					co.m_stack.Push(nested);
					continue;
				}
				co.m_resumeFrame = Time.frameCount + 1;
				co.m_until = 0f;
				if (y is WaitForSeconds w)
					co.m_until = Time.time + w.m_seconds;
				else if (y is WaitForEndOfFrame)
					co.m_endOfFrame = true;
				else if (y is Coroutine || y is WWW)
					co.m_wait = y;
				return;
			}
			co.m_done = true;
			s_coroutines.Remove(co);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_endOfFrame != endOfFrame)
					continue;
				if (!co.m_owner || !co.m_owner.gameObject.activeInHierarchy)
				{
					co.m_done = true;
					s_coroutines.Remove(co);
					continue;
				}
				if (!endOfFrame && (Time.frameCount < co.m_resumeFrame || Time.time < co.m_until))
					continue;
				if (co.m_wait is Coroutine other && !other.m_done)
					continue;
				if (co.m_wait is WWW www && !www.isDone)
					continue;
				Advance(co);
			}
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal object m_wait;
		internal bool m_endOfFrame;
		internal int m_resumeFrame;
		internal float m_until;

		internal Coroutine()
		{
		}
	}
}
