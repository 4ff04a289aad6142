// Stand-in for the msgpack library's ObjectPacker: packs an object's public fields by name as a msgpack map, through the MessagePack package.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;

namespace MsgPack
{
	public class ObjectPacker
	{
		static readonly MessagePackSerializerOptions Options =
			MessagePackSerializerOptions.Standard.WithResolver(
				CompositeResolver.Create(PublicFieldsResolver.Instance, StandardResolver.Instance));

		public byte[] Pack(object o)
		{
			if (o == null)
			{
				return MessagePackSerializer.Serialize<object>(null, Options, default(System.Threading.CancellationToken));
			}
			return MessagePackSerializer.Serialize(o.GetType(), o, Options);
		}

		public T Unpack<T>(byte[] buf)
		{
			return MessagePackSerializer.Deserialize<T>(buf, Options);
		}
	}

	/// <summary>
	/// Answers for the program's own data classes (and structs): anything that is not a primitive,
	/// an enum, an array, a collection or a framework type. The rest goes to the package's
	/// standard resolver, which asks back here for element types.
	/// </summary>
	sealed class PublicFieldsResolver : IFormatterResolver
	{
		public static readonly PublicFieldsResolver Instance = new PublicFieldsResolver();

		public IMessagePackFormatter<T> GetFormatter<T>()
		{
			return Cache<T>.Formatter;
		}

		static class Cache<T>
		{
			public static readonly IMessagePackFormatter<T> Formatter =
				Handles(typeof(T)) ? new PublicFieldsFormatter<T>() : null;
		}

		static bool Handles(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t.IsArray || t.IsPointer || t.IsInterface || t.IsAbstract)
			{
				return false;
			}
			if (t == typeof(string) || t == typeof(object) || t.IsGenericTypeDefinition)
			{
				return false;
			}
			if (typeof(IEnumerable).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
			{
				return false;
			}
			if (Nullable.GetUnderlyingType(t) != null)
			{
				return false;
			}
			string ns = t.Namespace ?? string.Empty;
			if (ns == "System" || ns.StartsWith("System.") || ns == "MessagePack" || ns.StartsWith("MessagePack."))
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// A map from each public instance field's name to its value; on reading, keys with no
	/// matching field are skipped and fields with no key keep what the constructor gave them.
	/// </summary>
	sealed class PublicFieldsFormatter<T> : IMessagePackFormatter<T>
	{
		readonly FieldInfo[] fields;
		readonly Dictionary<string, FieldInfo> byName;

		public PublicFieldsFormatter()
		{
			fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);
			byName = new Dictionary<string, FieldInfo>();
			foreach (FieldInfo f in fields)
			{
				byName[f.Name] = f;
			}
		}

		public void Serialize(ref MessagePackWriter writer, T value, MessagePackSerializerOptions options)
		{
			if (value == null)
			{
				writer.WriteNil();
				return;
			}
			object boxed = value;
			writer.WriteMapHeader(fields.Length);
			foreach (FieldInfo f in fields)
			{
				writer.Write(f.Name);
				MessagePackSerializer.Serialize(f.FieldType, ref writer, f.GetValue(boxed), options);
			}
		}

		public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
		{
			if (reader.TryReadNil())
			{
				return default(T);
			}
			object boxed = Create();
			int count = reader.ReadMapHeader();
			for (int i = 0; i < count; i++)
			{
				string key = reader.ReadString();
				FieldInfo f;
				if (key != null && byName.TryGetValue(key, out f))
				{
					f.SetValue(boxed, MessagePackSerializer.Deserialize(f.FieldType, ref reader, options));
				}
				else
				{
					reader.Skip();
				}
			}
			return (T)boxed;
		}

		static object Create()
		{
			Type t = typeof(T);
			if (t.IsValueType || t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(t, true);
			}
			return RuntimeHelpers.GetUninitializedObject(t);
		}
	}
}

namespace MsgPack.Serialization
{
	// src imports this namespace in several files and uses nothing from it.
	static class NamespaceAnchor
	{
	}
}
