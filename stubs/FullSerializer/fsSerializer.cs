// Stand-in for FullSerializer's fsSerializer (TrySerialize/TryDeserialize): a reflection walk of public fields,
// [SerializeField] private fields and properties with a getter and a setter; "$type" where the declared type
// is not the value's own type (inline in objects, else with "$content"); enums as names; DateTime, TimeSpan as
// round-trip text; dictionaries with string keys as objects, others as lists of {"Key","Value"}; fsObject
// processors run before writing and after reading. The JSON text itself is System.Text.Json's work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace FullSerializer
{
	public class fsSerializer
	{
		internal const string TypeKey = "$type";
		internal const string ContentKey = "$content";
		const int MaxDepth = 200;

		/// <summary>
		/// FullSerializer's fsSerializer also accepts custom converters and processors through
		/// AddConverter and AddProcessor. This stub has neither, so only an [fsObject] attribute on
		/// the type picks a processor.
		/// </summary>
		public fsSerializer()
		{
		}

		public fsResult TrySerialize<T>(T instance, out fsData data)
		{
			try
			{
				data = new fsData(Write(typeof(T), instance, 0));
				return fsResult.Success;
			}
			catch (Exception e)
			{
				data = new fsData(null);
				return fsResult.Fail("Serializing " + typeof(T) + " failed: " + Describe(e));
			}
		}

		public fsResult TryDeserialize<T>(fsData data, ref T instance)
		{
			try
			{
				object result = Read(typeof(T), data == null ? null : data.Value, instance, 0);
				if (result == null)
				{
					instance = default(T);
				}
				else
				{
					instance = (T)result;
				}
				return fsResult.Success;
			}
			catch (Exception e)
			{
				return fsResult.Fail("Deserializing " + typeof(T) + " failed: " + Describe(e));
			}
		}

		static string Describe(Exception e)
		{
			while (e is System.Reflection.TargetInvocationException && e.InnerException != null)
			{
				e = e.InnerException;
			}
			return e.GetType().Name + ": " + e.Message;
		}

		// ---- writing -------------------------------------------------------------------------

		object Write(Type declared, object value, int depth)
		{
			if (value == null)
			{
				return null;
			}
			// FullSerializer writes "$id" and "$ref" for an object met more than once, so cycles
			// round-trip. This stub writes every reference out in full each time and throws past
			// 200 levels, so a cycle makes TrySerialize return a failed result.
			if (depth > MaxDepth)
			{
				throw new InvalidOperationException("Nesting too deep (a cycle?)");
			}
			Type decl = Nullable.GetUnderlyingType(declared) ?? declared;
			Type own = value.GetType();

			fsObjectProcessor processor = fsReflect.ProcessorFor(own);
			if (processor != null)
			{
				processor.OnBeforeSerialize(decl, value);
			}

			object content = WriteContent(own, value, depth);

			bool needType = own != decl && !(decl == typeof(object) && (own == typeof(string) || own == typeof(bool)));
			if (!needType)
			{
				return content;
			}
			var wrapped = new Dictionary<string, object>();
			wrapped[TypeKey] = fsReflect.TypeName(own);
			if (fsReflect.KindOf(own) == fsKind.Object)
			{
				foreach (KeyValuePair<string, object> kv in (Dictionary<string, object>)content)
				{
					wrapped[kv.Key] = kv.Value;
				}
			}
			else
			{
				wrapped[ContentKey] = content;
			}
			return wrapped;
		}

		object WriteContent(Type t, object value, int depth)
		{
			switch (fsReflect.KindOf(t))
			{
				case fsKind.String:
					return value;
				case fsKind.Bool:
					return value;
				case fsKind.Char:
					return value.ToString();
				case fsKind.Enum:
					return value.ToString();
				case fsKind.Integer:
					if (value is ulong)
					{
						return value;
					}
					return Convert.ToInt64(value, CultureInfo.InvariantCulture);
				case fsKind.Real:
					return value;
				case fsKind.DateTime:
					return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
				case fsKind.DateTimeOffset:
					return ((DateTimeOffset)value).ToString("o", CultureInfo.InvariantCulture);
				case fsKind.TimeSpan:
					return ((TimeSpan)value).ToString("c", CultureInfo.InvariantCulture);
				case fsKind.Array:
				{
					Type elem = t.GetElementType();
					var list = new List<object>();
					foreach (object item in (Array)value)
					{
						list.Add(Write(elem, item, depth + 1));
					}
					return list;
				}
				case fsKind.Dictionary:
				{
					Type keyType, valueType;
					fsReflect.DictionaryTypes(t, out keyType, out valueType);
					if (keyType == typeof(string))
					{
						var obj = new Dictionary<string, object>();
						foreach (DictionaryEntry entry in (IDictionary)value)
						{
							obj[(string)entry.Key] = Write(valueType, entry.Value, depth + 1);
						}
						return obj;
					}
					var pairs = new List<object>();
					foreach (DictionaryEntry entry in (IDictionary)value)
					{
						var pair = new Dictionary<string, object>();
						pair["Key"] = Write(keyType, entry.Key, depth + 1);
						pair["Value"] = Write(valueType, entry.Value, depth + 1);
						pairs.Add(pair);
					}
					return pairs;
				}
				case fsKind.Collection:
				{
					Type elem = fsReflect.CollectionElementType(t);
					var list = new List<object>();
					foreach (object item in (IEnumerable)value)
					{
						list.Add(Write(elem, item, depth + 1));
					}
					return list;
				}
				default:
				{
					var obj = new Dictionary<string, object>();
					foreach (fsMember member in fsReflect.Members(t))
					{
						obj[member.Name] = Write(member.Type, member.Get(value), depth + 1);
					}
					return obj;
				}
			}
		}

		// ---- reading -------------------------------------------------------------------------

		object Read(Type declared, object json, object existing, int depth)
		{
			if (depth > MaxDepth)
			{
				throw new InvalidOperationException("Nesting too deep");
			}
			if (json == null)
			{
				return null;
			}
			Type t = Nullable.GetUnderlyingType(declared) ?? declared;

			var obj = json as Dictionary<string, object>;
			object typeName;
			if (obj != null && obj.TryGetValue(TypeKey, out typeName) && typeName is string && CarriesType(t, obj))
			{
				Type own = fsReflect.ResolveType((string)typeName);
				if (own == null)
				{
					throw new InvalidOperationException("Unknown type \"" + typeName + "\"");
				}
				if (!t.IsAssignableFrom(own))
				{
					throw new InvalidOperationException("Type " + own + " stored where " + t + " is declared");
				}
				t = own;
				if (fsReflect.KindOf(own) != fsKind.Object)
				{
					object content;
					obj.TryGetValue(ContentKey, out content);
					json = content;
					if (json == null)
					{
						return null;
					}
				}
				if (existing != null && existing.GetType() != own)
				{
					existing = null;
				}
			}

			object result = ReadContent(t, json, existing, depth);

			if (result != null)
			{
				fsObjectProcessor processor = fsReflect.ProcessorFor(result.GetType());
				if (processor != null)
				{
					processor.OnAfterDeserialize(t, result);
				}
			}
			return result;
		}

		static bool CarriesType(Type declared, Dictionary<string, object> obj)
		{
			switch (fsReflect.KindOf(declared))
			{
				case fsKind.Dictionary:
				{
					// A string-keyed dictionary may hold a key named "$type" of its own.
					Type keyType, valueType;
					fsReflect.DictionaryTypes(declared, out keyType, out valueType);
					return keyType != typeof(string) || (obj.Count == 2 && obj.ContainsKey(ContentKey));
				}
				default:
					return true;
			}
		}

		object ReadContent(Type t, object json, object existing, int depth)
		{
			switch (fsReflect.KindOf(t))
			{
				case fsKind.Untyped:
					return json;
				case fsKind.String:
					return json as string ?? Convert.ToString(json, CultureInfo.InvariantCulture);
				case fsKind.Bool:
					return json is bool ? json : Convert.ToBoolean(json, CultureInfo.InvariantCulture);
				case fsKind.Char:
				{
					string s = json as string ?? Convert.ToString(json, CultureInfo.InvariantCulture);
					return s.Length > 0 ? s[0] : '\0';
				}
				case fsKind.Enum:
				{
					string s = json as string;
					if (s != null)
					{
						return Enum.Parse(t, s);
					}
					return Enum.ToObject(t, Convert.ToInt64(json, CultureInfo.InvariantCulture));
				}
				case fsKind.Integer:
				case fsKind.Real:
				{
					string s = json as string;
					if (s != null)
					{
						json = double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
					}
					return Convert.ChangeType(json, t, CultureInfo.InvariantCulture);
				}
				case fsKind.DateTime:
				{
					string s = json as string;
					if (s != null)
					{
						return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
					}
					return new DateTime(Convert.ToInt64(json, CultureInfo.InvariantCulture));
				}
				case fsKind.DateTimeOffset:
					return DateTimeOffset.Parse((string)json, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
				case fsKind.TimeSpan:
				{
					string s = json as string;
					if (s != null)
					{
						TimeSpan span;
						if (TimeSpan.TryParseExact(s, "c", CultureInfo.InvariantCulture, out span))
						{
							return span;
						}
						return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
					}
					return TimeSpan.FromTicks(Convert.ToInt64(json, CultureInfo.InvariantCulture));
				}
				case fsKind.Array:
				{
					Type elem = t.GetElementType();
					var list = AsList(json, t);
					Array array = Array.CreateInstance(elem, list.Count);
					for (int i = 0; i < list.Count; i++)
					{
						array.SetValue(Read(elem, list[i], null, depth + 1), i);
					}
					return array;
				}
				case fsKind.Dictionary:
					return ReadDictionary(t, json, existing, depth);
				case fsKind.Collection:
				{
					Type elem = fsReflect.CollectionElementType(t);
					var list = AsList(json, t);
					object collection = existing;
					if (collection != null)
					{
						fsReflect.Clear(collection);
					}
					else
					{
						collection = fsReflect.CreateInstance(t);
					}
					foreach (object item in list)
					{
						fsReflect.AddToCollection(collection, elem, Read(elem, item, null, depth + 1));
					}
					return collection;
				}
				default:
				{
					var obj = json as Dictionary<string, object>;
					if (obj == null)
					{
						throw new InvalidOperationException("Expected a JSON object for " + t + ", found " + Describe(json));
					}
					object instance = existing ?? fsReflect.CreateInstance(t);
					foreach (fsMember member in fsReflect.Members(t))
					{
						object memberJson;
						if (obj.TryGetValue(member.Name, out memberJson))
						{
							// FullSerializer reads a member's current value and deserializes into
							// it. This stub passes no existing instance, so nested objects, lists
							// and dictionaries held in members are replaced by new ones rather
							// than filled in.
							member.Set(instance, Read(member.Type, memberJson, null, depth + 1));
						}
					}
					return instance;
				}
			}
		}

		object ReadDictionary(Type t, object json, object existing, int depth)
		{
			Type keyType, valueType;
			fsReflect.DictionaryTypes(t, out keyType, out valueType);
			var dict = (IDictionary)(existing ?? fsReflect.CreateInstance(t));
			if (existing != null)
			{
				dict.Clear();
			}
			var obj = json as Dictionary<string, object>;
			if (obj != null)
			{
				foreach (KeyValuePair<string, object> kv in obj)
				{
					object key = keyType == typeof(string) || keyType == typeof(object) ? kv.Key : Read(keyType, kv.Key, null, depth + 1);
					dict[key] = Read(valueType, kv.Value, null, depth + 1);
				}
				return dict;
			}
			foreach (object item in AsList(json, t))
			{
				var pair = item as Dictionary<string, object>;
				if (pair == null)
				{
					throw new InvalidOperationException("Expected {\"Key\", \"Value\"} entries for " + t);
				}
				object keyJson, valueJson;
				pair.TryGetValue("Key", out keyJson);
				pair.TryGetValue("Value", out valueJson);
				object key = Read(keyType, keyJson, null, depth + 1);
				if (key == null)
				{
					throw new InvalidOperationException("Null key in " + t);
				}
				dict[key] = Read(valueType, valueJson, null, depth + 1);
			}
			return dict;
		}

		static List<object> AsList(object json, Type t)
		{
			var list = json as List<object>;
			if (list == null)
			{
				throw new InvalidOperationException("Expected a JSON array for " + t + ", found " + Describe(json));
			}
			return list;
		}

		static string Describe(object json)
		{
			if (json is Dictionary<string, object>)
			{
				return "an object";
			}
			if (json is List<object>)
			{
				return "an array";
			}
			return json == null ? "null" : json.GetType().Name;
		}
	}
}
