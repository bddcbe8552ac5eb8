// Part of the stand-in for FullSerializer: the reflection side of fsSerializer (which members of a type are
// written, type names for "$type", creating instances, fsObject processors). Internal only.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace FullSerializer
{
	internal enum fsKind
	{
		Untyped,
		String,
		Bool,
		Char,
		Enum,
		Integer,
		Real,
		DateTime,
		DateTimeOffset,
		TimeSpan,
		Array,
		Dictionary,
		Collection,
		Object
	}

	internal sealed class fsMember
	{
		public string Name;
		public Type Type;
		public FieldInfo Field;
		public PropertyInfo Property;

		public object Get(object instance)
		{
			return Field != null ? Field.GetValue(instance) : Property.GetValue(instance, null);
		}

		public void Set(object instance, object value)
		{
			if (value == null && Type.IsValueType && Nullable.GetUnderlyingType(Type) == null)
			{
				value = Activator.CreateInstance(Type);
			}
			if (Field != null)
			{
				Field.SetValue(instance, value);
			}
			else
			{
				Property.SetValue(instance, value, null);
			}
		}
	}

	internal static class fsReflect
	{
		static readonly ConcurrentDictionary<Type, fsKind> kinds = new ConcurrentDictionary<Type, fsKind>();
		static readonly ConcurrentDictionary<Type, fsMember[]> members = new ConcurrentDictionary<Type, fsMember[]>();
		static readonly ConcurrentDictionary<Type, fsObjectProcessor> processors = new ConcurrentDictionary<Type, fsObjectProcessor>();
		static readonly ConcurrentDictionary<string, Type> typesByName = new ConcurrentDictionary<string, Type>();

		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static fsKind KindOf(Type t)
		{
			return kinds.GetOrAdd(t, ComputeKind);
		}

		static fsKind ComputeKind(Type t)
		{
			if (t == typeof(object))
			{
				return fsKind.Untyped;
			}
			if (t == typeof(string))
			{
				return fsKind.String;
			}
			if (t == typeof(bool))
			{
				return fsKind.Bool;
			}
			if (t == typeof(char))
			{
				return fsKind.Char;
			}
			if (t.IsEnum)
			{
				return fsKind.Enum;
			}
			if (t == typeof(sbyte) || t == typeof(byte) || t == typeof(short) || t == typeof(ushort) ||
			    t == typeof(int) || t == typeof(uint) || t == typeof(long) || t == typeof(ulong))
			{
				return fsKind.Integer;
			}
			if (t == typeof(float) || t == typeof(double) || t == typeof(decimal))
			{
				return fsKind.Real;
			}
			if (t == typeof(DateTime))
			{
				return fsKind.DateTime;
			}
			if (t == typeof(DateTimeOffset))
			{
				return fsKind.DateTimeOffset;
			}
			if (t == typeof(TimeSpan))
			{
				return fsKind.TimeSpan;
			}
			if (t.IsArray)
			{
				return fsKind.Array;
			}
			if (typeof(IDictionary).IsAssignableFrom(t))
			{
				return fsKind.Dictionary;
			}
			if (typeof(IEnumerable).IsAssignableFrom(t) && CollectionElementType(t) != null && FindAdd(t) != null)
			{
				return fsKind.Collection;
			}
			return fsKind.Object;
		}

		public static void DictionaryTypes(Type t, out Type keyType, out Type valueType)
		{
			foreach (Type i in Interfaces(t))
			{
				if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>))
				{
					Type[] args = i.GetGenericArguments();
					keyType = args[0];
					valueType = args[1];
					return;
				}
			}
			keyType = typeof(object);
			valueType = typeof(object);
		}

		public static Type CollectionElementType(Type t)
		{
			foreach (Type i in Interfaces(t))
			{
				if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
				{
					return i.GetGenericArguments()[0];
				}
			}
			return typeof(IList).IsAssignableFrom(t) ? typeof(object) : null;
		}

		static IEnumerable<Type> Interfaces(Type t)
		{
			if (t.IsInterface)
			{
				yield return t;
			}
			foreach (Type i in t.GetInterfaces())
			{
				yield return i;
			}
		}

		static MethodInfo FindAdd(Type t)
		{
			Type elem = CollectionElementType(t);
			if (elem == null)
			{
				return null;
			}
			return t.GetMethod("Add", BindingFlags.Instance | BindingFlags.Public, null, new[] { elem }, null);
		}

		public static void AddToCollection(object collection, Type elem, object item)
		{
			if (item == null && elem.IsValueType)
			{
				item = Activator.CreateInstance(elem);
			}
			FindAdd(collection.GetType()).Invoke(collection, new[] { item });
		}

		public static void Clear(object collection)
		{
			MethodInfo clear = collection.GetType().GetMethod("Clear", BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
			if (clear != null)
			{
				clear.Invoke(collection, null);
			}
		}

		public static object CreateInstance(Type t)
		{
			if (t.IsInterface || t.IsAbstract)
			{
				throw new InvalidOperationException("Cannot create an instance of " + t + " (no \"$type\" stored)");
			}
			if (t.IsValueType)
			{
				return Activator.CreateInstance(t);
			}
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null)
			{
				return ctor.Invoke(null);
			}
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>
		/// Fields that are public or marked [SerializeField], and properties with a getter and a setter
		/// (the setter of any access) whose getter is public or which are marked [SerializeField];
		/// base classes first, each in declaration order. [NonSerialized] fields and delegates are left out.
		/// </summary>
		public static fsMember[] Members(Type t)
		{
			return members.GetOrAdd(t, ComputeMembers);
		}

		static fsMember[] ComputeMembers(Type t)
		{
			var chain = new List<Type>();
			for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
			{
				chain.Insert(0, c);
			}
			var result = new List<fsMember>();
			var byName = new Dictionary<string, int>();
			foreach (Type c in chain)
			{
				var found = new List<KeyValuePair<int, fsMember>>();
				foreach (FieldInfo f in c.GetFields(Declared))
				{
#pragma warning disable SYSLIB0050 // [NonSerialized] is still the way a field says "not saved"
					bool notSerialized = (f.Attributes & FieldAttributes.NotSerialized) != 0;
#pragma warning restore SYSLIB0050
					// FullSerializer also leaves out members marked [fsIgnore]; this stub does not
					// check for that attribute, on fields or on properties, so such members are
					// still written and read.
					if (f.IsLiteral || notSerialized || f.Name.StartsWith("<", StringComparison.Ordinal) || IsDelegate(f.FieldType))
					{
						continue;
					}
					if (!f.IsPublic && !HasSerializeAttribute(f))
					{
						continue;
					}
					found.Add(new KeyValuePair<int, fsMember>(f.MetadataToken, new fsMember { Name = f.Name, Type = f.FieldType, Field = f }));
				}
				foreach (PropertyInfo p in c.GetProperties(Declared))
				{
					// FullSerializer by default skips properties that are not auto-properties (its
					// fsConfig.SerializeNonAutoProperties is false). This stub keeps any
					// non-indexed property with a getter and a setter.
					if (p.GetIndexParameters().Length != 0 || p.GetGetMethod(true) == null || p.GetSetMethod(true) == null || IsDelegate(p.PropertyType))
					{
						continue;
					}
					if (p.GetGetMethod(false) == null && !HasSerializeAttribute(p))
					{
						continue;
					}
					found.Add(new KeyValuePair<int, fsMember>(p.MetadataToken, new fsMember { Name = p.Name, Type = p.PropertyType, Property = p }));
				}
				foreach (var pair in found.OrderBy(x => x.Key))
				{
					int index;
					if (byName.TryGetValue(pair.Value.Name, out index))
					{
						result[index] = pair.Value;
					}
					else
					{
						byName[pair.Value.Name] = result.Count;
						result.Add(pair.Value);
					}
				}
			}
			return result.ToArray();
		}

		static bool IsDelegate(Type t)
		{
			return typeof(Delegate).IsAssignableFrom(t);
		}

		static bool HasSerializeAttribute(MemberInfo m)
		{
			foreach (object a in m.GetCustomAttributes(true))
			{
				string name = a.GetType().Name;
				if (name == "SerializeField" || name == "SerializeFieldAttribute" || name == "fsPropertyAttribute")
				{
					return true;
				}
			}
			return false;
		}

		public static fsObjectProcessor ProcessorFor(Type t)
		{
			return processors.GetOrAdd(t, ComputeProcessor);
		}

		static fsObjectProcessor ComputeProcessor(Type t)
		{
			var attribute = (fsObjectAttribute)Attribute.GetCustomAttribute(t, typeof(fsObjectAttribute), true);
			if (attribute == null || attribute.Processor == null)
			{
				return null;
			}
			var processor = (fsObjectProcessor)Activator.CreateInstance(attribute.Processor, true);
			return processor.CanProcess(t) ? processor : null;
		}

		/// <summary>FullName, with generic arguments written as [[Arg],[Arg]] without assembly names.</summary>
		public static string TypeName(Type t)
		{
			if (t.IsArray)
			{
				return TypeName(t.GetElementType()) + "[" + new string(',', t.GetArrayRank() - 1) + "]";
			}
			if (t.IsGenericType && !t.IsGenericTypeDefinition)
			{
				var sb = new StringBuilder(t.GetGenericTypeDefinition().FullName);
				sb.Append('[');
				Type[] args = t.GetGenericArguments();
				for (int i = 0; i < args.Length; i++)
				{
					if (i > 0)
					{
						sb.Append(',');
					}
					sb.Append('[').Append(TypeName(args[i])).Append(']');
				}
				sb.Append(']');
				return sb.ToString();
			}
			return t.FullName;
		}

		public static Type ResolveType(string name)
		{
			Type found;
			if (typesByName.TryGetValue(name, out found))
			{
				return found;
			}
			found = Type.GetType(name, null, FindType, false);
			if (found != null)
			{
				typesByName[name] = found;
			}
			return found;
		}

		static Type FindType(Assembly assembly, string name, bool ignoreCase)
		{
			if (assembly != null)
			{
				return assembly.GetType(name, false, ignoreCase);
			}
			Type t = Type.GetType(name, false, ignoreCase);
			if (t != null)
			{
				return t;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name, false, ignoreCase);
				if (t != null)
				{
					return t;
				}
			}
			return null;
		}
	}
}
