// Stand-in for MiniJSON's Json (and the Cute.Minijson namespace that some files import), over System.Text.Json:
// Deserialize gives Dictionary<string, object>, List<object>, long, double, string, bool or null, as MiniJSON does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Null when the text is null or not JSON.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return ToObject(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = ToObject(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement i in e.EnumerateArray()) l.Add(ToObject(i));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long n;
					return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
			}
			return null;
		}

		// JSON text of dictionaries, lists, strings, numbers, bools and null; other values are written as their text.
		internal static string Serialize(object obj)
		{
			MemoryStream ms = new MemoryStream();
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms)) Write(w, obj);
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		static void Write(Utf8JsonWriter w, object o)
		{
			if (o == null) { w.WriteNullValue(); return; }
			switch (Type.GetTypeCode(o.GetType()))
			{
				case TypeCode.Boolean: w.WriteBooleanValue((bool)o); return;
				case TypeCode.String: case TypeCode.Char: w.WriteStringValue(o.ToString()); return;
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal: w.WriteNumberValue(Convert.ToDouble(o)); return;
				case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32:
				case TypeCode.UInt32: case TypeCode.Int64: w.WriteNumberValue(Convert.ToInt64(o)); return;
				case TypeCode.UInt64: w.WriteNumberValue((ulong)o); return;
			}
			IDictionary map = o as IDictionary;
			if (map != null)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry e in map) { w.WritePropertyName(Convert.ToString(e.Key, CultureInfo.InvariantCulture)); Write(w, e.Value); }
				w.WriteEndObject();
				return;
			}
			IEnumerable seq = o as IEnumerable;
			if (seq != null)
			{
				w.WriteStartArray();
				foreach (object i in seq) Write(w, i);
				w.WriteEndArray();
				return;
			}
			w.WriteStringValue(Convert.ToString(o, CultureInfo.InvariantCulture));
		}
	}
}

namespace Cute.Minijson
{
	// The files that import this namespace call nothing from it; the name keeps their using lines valid.
	static class NamespaceAnchor { }
}
