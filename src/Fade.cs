/*
 * Fades of GUI textures. Alpha is a coroutine that the caller runs: it changes the texture's colour
 * alpha from one value to another over a time in seconds. use is the scene's Fade, made on first
 * use when the scene has none.
 */
using UnityEngine;
using System.Collections;

public class Fade : MonoBehaviour
{
	private static Fade instance;

	public static Fade use
	{
		get
		{
			if (instance == null)
				instance = new GameObject("Fade").AddComponent<Fade>();
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public IEnumerator Alpha(GUITexture texture, float from, float to, float time)
	{
		Color c = texture.color;
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			c.a = Mathf.Lerp(from, to, t / time);
			texture.color = c;
			yield return null;
		}
		c.a = to;
		texture.color = c;
	}
}
