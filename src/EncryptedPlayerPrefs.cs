/*
 * The game's save store over PlayerPrefs. Each key is kept under a hashed name, and its value is
 * stored encoded with a check made from the key, the value and a private key string. A value
 * whose check fails, or that was never written, reads as missing: the default is returned.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Every typed getter and setter turns its value into an invariant-culture string and goes through
/// Write and Read, so stored data is always Base64 text, a separator and a hex check. Read refuses
/// an entry with no separator, bad Base64 or a check that no longer matches. Each refusal makes the
/// getters return their default. HasKey therefore means "readable and intact", not merely present.
/// DeleteKey clears the hashed name directly without reading it.
/// </summary>
public static class EncryptedPlayerPrefs
{
	/// <summary>
	/// Mixed into both the hashed name and the check, so changing it makes every existing save read
	/// as missing.
	/// </summary>
	private const string privateKey = "s4v3d:pr3fs#7Qz";
	private const char separator = '|';

	public static int GetInt(string key)
	{
		return GetInt(key, 0);
	}

	public static int GetInt(string key, int defaultValue)
	{
		string value;
		int result;
		if (Read(key, out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			return result;
		return defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		Write(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static string GetString(string key)
	{
		return GetString(key, "");
	}

	public static string GetString(string key, string defaultValue)
	{
		string value;
		if (Read(key, out value))
			return value;
		return defaultValue;
	}

	public static void SetString(string key, string value)
	{
		Write(key, value);
	}

	public static float GetFloat(string key, float defaultValue)
	{
		string value;
		float result;
		if (Read(key, out value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
			return result;
		return defaultValue;
	}

	public static void SetFloat(string key, float value)
	{
		// "R" keeps enough digits that parsing the text back yields the same float that was
		// written.
		Write(key, value.ToString("R", CultureInfo.InvariantCulture));
	}

	public static bool HasKey(string key)
	{
		// True only when the stored entry decodes and passes its check, not merely when the hashed
		// name exists.
		string value;
		return Read(key, out value);
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(HashedKey(key));
	}

	private static void Write(string key, string value)
	{
		// A null value is stored as "", so it later reads back as "" rather than as the default.
		if (value == null)
			value = "";
		string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
		PlayerPrefs.SetString(HashedKey(key), encoded + separator + Check(key, value));
	}

	private static bool Read(string key, out string value)
	{
		value = null;
		string hashedKey = HashedKey(key);
		if (!PlayerPrefs.HasKey(hashedKey))
			return false;

		string stored = PlayerPrefs.GetString(hashedKey);
		// Base64 text never contains '|', so the first separator always ends the encoded part,
		// even when the value itself contains '|'.
		int split = stored == null ? -1 : stored.IndexOf(separator);
		if (split < 0)
			return false;

		string decoded;
		try
		{
			decoded = Encoding.UTF8.GetString(Convert.FromBase64String(stored.Substring(0, split)));
		}
		catch (FormatException)
		{
			return false;
		}

		// The check covers the key too, so an entry copied under another hashed name fails here.
		if (stored.Substring(split + 1) != Check(key, decoded))
			return false;

		value = decoded;
		return true;
	}

	private static string HashedKey(string key)
	{
		// Md5 yields 32 lowercase hex characters, so every stored name has that form.
		return Md5(privateKey + key);
	}

	private static string Check(string key, string value)
	{
		return Md5(key + separator + value + separator + privateKey);
	}

	private static string Md5(string text)
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
			StringBuilder sb = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
				sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}
}
