// Shared JSON helper for the stand-ins of MiniJSON, BestHTTP.JSON, Unity IAP's MiniJson and FullSerializer's
// parser/printer: reading and writing is handed on to System.Text.Json (JsonDocument, Utf8JsonWriter).
// Read values come back in the plain shapes the callers cast to: Dictionary<string, object>, List<object>,
// long (whole numbers), double (other numbers), string, bool and null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace StandIns
{
	internal static class JsonText
	{
		static readonly JsonDocumentOptions ReadOptions = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip,
			MaxDepth = 256
		};

		static readonly JsonWriterOptions WriteOptions = new JsonWriterOptions
		{
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
			Indented = false,
			SkipValidation = false
		};

		/// <summary>Parses JSON text; false (with the reason) when the text is null or not JSON.</summary>
		public static bool TryParse(string text, out object value, out string error)
		{
			value = null;
			error = null;
			if (text == null)
			{
				error = "No JSON text (null)";
				return false;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text, ReadOptions))
				{
					value = FromElement(doc.RootElement);
				}
				return true;
			}
			catch (JsonException e)
			{
				error = e.Message;
				return false;
			}
		}

		/// <summary>Parses JSON text; null when the text is null or not JSON.</summary>
		public static object ParseOrNull(string text)
		{
			object value;
			string error;
			return TryParse(text, out value, out error) ? value : null;
		}

		static object FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
				{
					var dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						dict[p.Name] = FromElement(p.Value);
					}
					return dict;
				}
				case JsonValueKind.Array:
				{
					var list = new List<object>(e.GetArrayLength());
					foreach (JsonElement item in e.EnumerateArray())
					{
						list.Add(FromElement(item));
					}
					return list;
				}
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
				{
					long l;
					if (e.TryGetInt64(out l))
					{
						return l;
					}
					return e.GetDouble();
				}
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		/// <summary>
		/// Writes a value as compact JSON. Dictionaries become objects (keys by ToString), other
		/// enumerables arrays, numbers numbers, enums and anything else their ToString text.
		/// </summary>
		public static string Write(object value)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream, WriteOptions))
				{
					WriteValue(writer, value, 0);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void WriteValue(Utf8JsonWriter w, object value, int depth)
		{
			if (depth > 200)
			{
				throw new InvalidOperationException("JSON: nesting too deep (a cycle?)");
			}
			if (value == null)
			{
				w.WriteNullValue();
				return;
			}
			switch (value)
			{
				case string s:
					w.WriteStringValue(s);
					return;
				case bool b:
					w.WriteBooleanValue(b);
					return;
				case char c:
					w.WriteStringValue(c.ToString());
					return;
				case Enum en:
					w.WriteStringValue(en.ToString());
					return;
				case sbyte v: w.WriteNumberValue(v); return;
				case byte v: w.WriteNumberValue(v); return;
				case short v: w.WriteNumberValue(v); return;
				case ushort v: w.WriteNumberValue(v); return;
				case int v: w.WriteNumberValue(v); return;
				case uint v: w.WriteNumberValue(v); return;
				case long v: w.WriteNumberValue(v); return;
				case ulong v: w.WriteNumberValue(v); return;
				case decimal v: w.WriteNumberValue(v); return;
				case float f:
					if (float.IsFinite(f))
					{
						w.WriteNumberValue(f);
					}
					else
					{
						w.WriteStringValue(f.ToString(CultureInfo.InvariantCulture));
					}
					return;
				case double d:
					if (double.IsFinite(d))
					{
						w.WriteNumberValue(d);
					}
					else
					{
						w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
					}
					return;
				case IDictionary dict:
					w.WriteStartObject();
					foreach (DictionaryEntry entry in dict)
					{
						w.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture) ?? string.Empty);
						WriteValue(w, entry.Value, depth + 1);
					}
					w.WriteEndObject();
					return;
				case IEnumerable seq:
					w.WriteStartArray();
					foreach (object item in seq)
					{
						WriteValue(w, item, depth + 1);
					}
					w.WriteEndArray();
					return;
				case IFormattable fmt:
					w.WriteStringValue(fmt.ToString(null, CultureInfo.InvariantCulture));
					return;
				default:
					w.WriteStringValue(value.ToString());
					return;
			}
		}
	}
}
