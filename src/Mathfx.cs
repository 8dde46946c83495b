/*
 * The game's helpers for numbers and small animations. The IEnumerator members are coroutines that
 * run on the caller's MonoBehaviour and advance with Time.deltaTime: colour and alpha fades of
 * materials and atlas sprites, and scale animations of transforms. The "speed" animations take
 * 1 / speed seconds; the others take the given time in seconds.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public static class Mathfx
{
	/// <summary>
	/// Groups the digits of a whole number by thousands with commas: "1500000" gives "1,500,000".
	/// </summary>
	public static string ConvertMoney(string money)
	{
		if (string.IsNullOrEmpty(money))
			return money;

		int start = money[0] == '-' ? 1 : 0;
		StringBuilder sb = new StringBuilder(money);
		for (int i = money.Length - 3; i > start; i -= 3)
			sb.Insert(i, ',');
		return sb.ToString();
	}

	/// <summary>
	/// Fades the material's alpha from 0 to 1 over time seconds.
	/// </summary>
	public static IEnumerator FadeIn(Material mat, float time)
	{
		Color c = mat.color;
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			c.a = t / time;
			mat.color = c;
			yield return null;
		}
		c.a = 1;
		mat.color = c;
	}

	/// <summary>
	/// Fades the material's alpha to 0 over time seconds, calls onDone, then gives the material its
	/// colour back, so the object looks as before when its pool hands it out again. If obj is put
	/// away before the end, the colour comes back and onDone is not called.
	/// </summary>
	public static IEnumerator FadeOut(Material mat, GameObject obj, float time, EventHandler onDone)
	{
		Color start = mat.color;
		Color c = start;
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			if (!obj.activeInHierarchy)
			{
				mat.color = start;
				yield break;
			}
			c.a = Mathf.Lerp(start.a, 0, t / time);
			mat.color = c;
			yield return null;
		}
		c.a = 0;
		mat.color = c;
		if (onDone != null)
			onDone();
		mat.color = start;
	}

	/// <summary>
	/// Fades the alpha of the sprite's colour (the component's color) to 0 over time seconds, then
	/// calls onDone.
	/// </summary>
	public static IEnumerator FadeOut(SpriteComponent sc, float time, EventHandler onDone)
	{
		Color start = sc.color;
		Color c = start;
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			c.a = Mathf.Lerp(start.a, 0, t / time);
			sc.sprite.SetColor(c);
			yield return null;
		}
		c.a = 0;
		sc.sprite.SetColor(c);
		if (onDone != null)
			onDone();
	}

	/// <summary>
	/// The GUI-space rect (origin top-left) of a GUITexture on a screen of the given size, its pixel
	/// inset scaled by scale.
	/// </summary>
	public static Rect GetRect(GUITexture tex, Vector2 screen, Vector2 scale)
	{
		Rect inset = tex.pixelInset;
		Vector3 pos = tex.transform.position;
		float width = inset.width * scale.x;
		float height = inset.height * scale.y;
		float x = pos.x * screen.x + inset.x * scale.x;
		float bottom = pos.y * screen.y + inset.y * scale.y;
		return new Rect(x, screen.y - bottom - height, width, height);
	}

	/// <summary>
	/// Blends the material's colour from from to to over time seconds, then sets it to final.
	/// </summary>
	public static IEnumerator LerpColor(Color from, Color to, float time, Material mat, Color final)
	{
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			mat.color = Color.Lerp(from, to, t / time);
			yield return null;
		}
		mat.color = final;
	}

	/// <summary>
	/// A random point on the ground (y 0) outside the field, a box of fieldSize around center (x
	/// and z), at most abroadRange beyond one of its sides.
	/// </summary>
	public static Vector3 RandomAbroadBox(Vector2 fieldSize, Vector2 center, float abroadRange)
	{
		float halfX = fieldSize.x * 0.5f;
		float halfZ = fieldSize.y * 0.5f;
		float x;
		float z;
		if (Random.Range(0, 2) == 0)
		{
			x = halfX + Random.Range(0f, abroadRange);
			if (Random.Range(0, 2) == 0)
				x = -x;
			z = Random.Range(-halfZ - abroadRange, halfZ + abroadRange);
		}
		else
		{
			z = halfZ + Random.Range(0f, abroadRange);
			if (Random.Range(0, 2) == 0)
				z = -z;
			x = Random.Range(-halfX - abroadRange, halfX + abroadRange);
		}
		return new Vector3(center.x + x, 0, center.y + z);
	}

	/// <summary>
	/// Scales the transform from from to to in 1 / speed seconds.
	/// </summary>
	public static IEnumerator ScaleFrom(Transform tr, Vector3 from, Vector3 to, float speed)
	{
		for (float t = 0; t < 1; t += Time.deltaTime * speed)
		{
			tr.localScale = Vector3.Lerp(from, to, t);
			yield return null;
		}
		tr.localScale = to;
	}

	/// <summary>
	/// Scales an atlas sprite's transform (x and y) from from to to in 1 / speed seconds, updating
	/// the sprite's vertices each frame.
	/// </summary>
	public static IEnumerator ScaleSpriteFrom(Transform tr, Sprite sprite, Vector2 from, Vector2 to, float speed)
	{
		float z = tr.localScale.z;
		for (float t = 0; t < 1; t += Time.deltaTime * speed)
		{
			tr.localScale = new Vector3(Mathf.Lerp(from.x, to.x, t), Mathf.Lerp(from.y, to.y, t), z);
			sprite.Transform();
			yield return null;
		}
		tr.localScale = new Vector3(to.x, to.y, z);
		sprite.Transform();
	}
}
