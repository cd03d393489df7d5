/*
 * Reads numbers and flags out of LitJson data whatever shape the server gave them: a value may
 * arrive as int, long, double, bool or string (a JSON null reads as 0 / false). ToIntOrNull and
 * ToIntOrDefault read an object member that may be missing.
 */
using System;
using System.Globalization;
using LitJson;

public static class JsonDataExtensions
{
	public static int ToInt(this JsonData data)
	{
		return (int)data.ToLong();
	}

	public static long ToLong(this JsonData data)
	{
		if (data == null)
		{
			return 0;
		}
		if (data.IsInt)
		{
			return (int)data;
		}
		if (data.IsLong)
		{
			return (long)data;
		}
		if (data.IsDouble)
		{
			return (long)(double)data;
		}
		if (data.IsBoolean)
		{
			return (bool)data ? 1 : 0;
		}
		if (data.IsString)
		{
			// "12" and "12.0" both read as 12.
			string text = (string)data;
			long value;
			if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				return value;
			}
			return (long)double.Parse(text, CultureInfo.InvariantCulture);
		}
		throw new InvalidCastException("JsonData is not a number: " + data.GetJsonType());
	}

	public static bool ToBoolean(this JsonData data)
	{
		if (data == null)
		{
			return false;
		}
		if (data.IsBoolean)
		{
			return (bool)data;
		}
		if (data.IsString)
		{
			bool flag;
			if (bool.TryParse((string)data, out flag))
			{
				return flag;
			}
		}
		return data.ToLong() != 0;
	}

	/// <summary>
	/// null when the object has no such member or it is JSON null.
	/// </summary>
	public static int? ToIntOrNull(this JsonData data, string key)
	{
		if (data == null || !data.IsObject || !data.ContainsKey(key) || data[key] == null)
		{
			return null;
		}
		return data[key].ToInt();
	}

	public static int ToIntOrDefault(this JsonData data, string key, int defaultValue)
	{
		int? value = data.ToIntOrNull(key);
		return value.HasValue ? value.Value : defaultValue;
	}
}
