// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable) and for the Java classes
// the game reaches through it: its MUtils plugin, the player activity, AppRater and ExitDialog. Java's answers come back on a later frame.
using System;
using System.Linq;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		// The Java classes, known by their names without their packages.
		const string MUtils = "MUtils";
		const string UnityPlayer = "UnityPlayer";
		const string Activity = "UnityPlayerActivity";
		const string AppRater = "AppRater";
		const string ExitDialog = "ExitDialog";

		static AndroidJavaObject s_mUtils;
		static AndroidJavaObject s_activity;

		internal readonly string m_className;

		internal AndroidJavaObject(string className)
		{
			m_className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Dispatch(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return As<ReturnType>(Dispatch(methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Dispatch(methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return As<ReturnType>(Dispatch(methodName, args));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			Debug.Log(ShortName(m_className) + "." + fieldName);
			if (ShortName(m_className) == UnityPlayer && fieldName == "currentActivity")
			{
				if (s_activity == null)
					s_activity = new AndroidJavaObject(Activity);
				return As<FieldType>(s_activity);
			}
			Debug.Log("AndroidJavaObject: no field " + fieldName + " in " + m_className);
			return default(FieldType);
		}

		public void Dispose()
		{
		}

		internal static void ResetState()
		{
			s_mUtils = null;
			s_activity = null;
		}

		static ReturnType As<ReturnType>(object value)
		{
			return value is ReturnType ? (ReturnType)value : default(ReturnType);
		}

		static string ShortName(string className)
		{
			return className.Substring(className.LastIndexOf('.') + 1);
		}

		static string Arg(object[] args, int i)
		{
			return args != null && i < args.Length && args[i] != null ? args[i].ToString() : "";
		}

		// Java's UnitySendMessage: the message reaches the named object on a later frame.
		static void UnitySendMessage(string objectName, string methodName, string value)
		{
			Engine.Later(() =>
			{
				GameObject go = GameObject.Find(objectName);
				if (go)
					go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			});
		}

		// The Java side: each class's methods by name.
		object Dispatch(string methodName, object[] args)
		{
			if (args == null)
				args = new object[0];
			Debug.Log(ShortName(m_className) + "." + methodName + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
			switch (ShortName(m_className) + "." + methodName)
			{
				case MUtils + ".getInstance":
					if (s_mUtils == null)
						s_mUtils = new AndroidJavaObject(MUtils);
					return s_mUtils;
				case MUtils + ".getAboutInf":
					return "Stand-in device: the Java plugin holds no about information here.";
				case MUtils + ".setLevelState":
				case MUtils + ".sendUmengEvent":
				case MUtils + ".moreGame":
					return null;
				case MUtils + ".getMusicState":
					return "1";
				case MUtils + ".showMoreGame":
					return 0;
				case MUtils + ".showVipState":
					return 1;
				case MUtils + ".exitGame":
					// The device's exit dialog, answered yes: the activity finishes.
					Engine.Later(Application.Quit);
					return null;
				case MUtils + ".pay":
					// Billing always answers unpaid.
					UnitySendMessage(Arg(args, 0), Arg(args, 1), "Fail");
					return null;
				case MUtils + ".NewRequestExchangeCode":
					// The exchange-code server is not here: every code is invalid.
					UnitySendMessage(Arg(args, 0), Arg(args, 1), "0");
					return null;
				case Activity + ".runOnUiThread":
					AndroidJavaRunnable runnable = args.Length > 0 ? args[0] as AndroidJavaRunnable : null;
					if (runnable != null)
						runnable();
					return null;
				case Activity + ".BlockScreen":
				case Activity + ".UnlockScreen":
					return null;
				case AppRater + ".ShowRateDialog":
					UnitySendMessage(Arg(args, 5), Arg(args, 6), "no");
					return null;
				case ExitDialog + ".ShowInfo":
					return null;
				case ExitDialog + ".ShowExitDialog":
					UnitySendMessage(Arg(args, 4), Arg(args, 5), "NO");
					return null;
			}
			Debug.Log("AndroidJavaObject: no method " + methodName + " in " + m_className);
			return null;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(className)
		{
		}
	}
}
