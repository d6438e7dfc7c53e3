using System;
using System.Collections.Generic;

/// <summary>
/// The game's stat store: one value per eKey, held in memory only (nothing saves or loads it).
/// Numbers cross types, so a key written as int reads back as float and the reverse; a bool reads
/// as 1 or 0 and a number as a bool when it is not 0. A key never set reads as the caller's default.
/// </summary>
public static class CStats
{
	private static Dictionary<eKey, object> m_Values = new Dictionary<eKey, object>();

	public static void SetValue(eKey key, int value)	{ m_Values[key] = value; }
	public static void SetValue(eKey key, float value)	{ m_Values[key] = value; }
	public static void SetValue(eKey key, bool value)	{ m_Values[key] = value; }
	public static void SetValue(eKey key, string value)	{ m_Values[key] = value; }

	/// <summary>
	/// A float read as int is rounded to the nearest whole number, so float drift (149.99998)
	/// still reads as 150.
	/// </summary>
	public static int GetValue(eKey key, int defaultValue)
	{
		double value;
		return GetNumber(key, out value) ? (int)Math.Round(value) : defaultValue;
	}

	public static float GetValue(eKey key, float defaultValue)
	{
		double value;
		return GetNumber(key, out value) ? (float)value : defaultValue;
	}

	public static bool GetValue(eKey key, bool defaultValue)
	{
		double value;
		return GetNumber(key, out value) ? value != 0 : defaultValue;
	}

	/// <summary>
	/// Any stored value reads as its text (invariant culture); a key never set gives the default.
	/// </summary>
	public static string GetValue(eKey key, string defaultValue)
	{
		object stored;
		if (!m_Values.TryGetValue(key, out stored) || stored == null)
		{
			return defaultValue;
		}
		return Convert.ToString(stored, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Adds to the key (an unset key counts as 0), stores the new total and returns it.
	/// </summary>
	public static int Add(eKey key, int amount)
	{
		int total = GetValue(key, 0) + amount;
		SetValue(key, total);
		return total;
	}

	public static float Add(eKey key, float amount)
	{
		float total = GetValue(key, 0.0f) + amount;
		SetValue(key, total);
		return total;
	}

	// A stored int, float or bool as a number; strings are not numbers here.
	private static bool GetNumber(eKey key, out double value)
	{
		object stored;
		value = 0;
		if (!m_Values.TryGetValue(key, out stored))
		{
			return false;
		}
		if (stored is int)		{ value = (int)stored; return true; }
		if (stored is float)	{ value = (float)stored; return true; }
		if (stored is bool)		{ value = (bool)stored ? 1 : 0; return true; }
		return false;
	}
}
