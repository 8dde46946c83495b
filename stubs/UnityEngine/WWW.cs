// Stand-in for Unity's WWW web request on a machine with no network: a request is answered from what the host or a test
// registered for its URL (Engine.ServerAnswer), every other one ends at once with an error and empty text. Nothing is sent.
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWW
	{
		internal static readonly Dictionary<string, string> s_answers = new Dictionary<string, string>();

		public WWW(string url)
		{
			Debug.Log("WWW GET " + url);
			Answer(url);
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			Debug.Log("WWW POST " + url);
			Answer(url);
		}

		public bool isDone { get; private set; }

		public string error { get; private set; }

		public string text { get; private set; }

		public static string EscapeURL(string s)
		{
			return System.Web.HttpUtility.UrlEncode(s);
		}

		internal static void ResetState()
		{
			s_answers.Clear();
		}

		void Answer(string url)
		{
			string answer;
			if (url != null && s_answers.TryGetValue(url, out answer))
			{
				error = null;
				text = answer;
			}
			else
			{
				error = "offline";
				text = "";
			}
			isDone = true;
		}
	}

	public static partial class Engine
	{
		/// <summary>Registers the text a server answers at this exact URL (WWW).</summary>
		public static void ServerAnswer(string url, string text)
		{
			WWW.s_answers[url] = text;
		}
	}
}
