// Stand-in for the Unity engine (headless, in memory): JsonUtility with Unity's rules (public and [SerializeField] fields of [Serializable] types, lists and arrays, nested; never properties), on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private const int MaxDepth = 10;
        private static readonly JsonElement _empty = JsonDocument.Parse("{}").RootElement.Clone();

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    WriteObject(writer, obj, obj.GetType(), 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        // Fields missing from the JSON keep their initial values; afterwards no field of a serializable class, list or array type is null.
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            using (document)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                // Types deriving from UnityEngine.Object are created here without any check in
                // this stub, unlike Unity, where FromJson throws ArgumentException for
                // MonoBehaviour and ScriptableObject types.
                object target = Create(typeof(T));
                Fill(target, typeof(T), document.RootElement, 0);
                return (T)target;
            }
        }

        private static void WriteObject(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            writer.WriteStartObject();
            if (depth <= MaxDepth)
            {
                value = value ?? Create(type);
                foreach (FieldInfo field in Fields(type))
                {
                    writer.WritePropertyName(field.Name);
                    WriteValue(writer, field.FieldType, field.GetValue(value), depth + 1);
                }
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, Type type, object value, int depth)
        {
            Type element = ElementType(type);
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (type == typeof(float))
            {
                writer.WriteNumberValue((float)value);
            }
            else if (type == typeof(double))
            {
                writer.WriteNumberValue((double)value);
            }
            else if (type == typeof(ulong))
            {
                writer.WriteNumberValue((ulong)value);
            }
            else if (type.IsPrimitive || type.IsEnum)
            {
                writer.WriteNumberValue(Convert.ToInt64(value));
            }
            else if (element != null)
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value ?? new object[0])
                {
                    WriteValue(writer, element, item, depth + 1);
                }
                writer.WriteEndArray();
            }
            else
            {
                WriteObject(writer, value, type, depth);
            }
        }

        private static void Fill(object target, Type type, JsonElement node, int depth)
        {
            foreach (FieldInfo field in Fields(type))
            {
                JsonElement value;
                object current = field.GetValue(target);
                if (node.TryGetProperty(field.Name, out value))
                {
                    field.SetValue(target, Read(field.FieldType, value, current, depth + 1));
                }
                else if (current == null)
                {
                    field.SetValue(target, Default(field.FieldType, depth + 1));
                }
            }
        }

        // The JSON value as that type; a value of the wrong kind leaves the current one.
        private static object Read(Type type, JsonElement value, object current, int depth)
        {
            Type element = ElementType(type);
            JsonValueKind kind = value.ValueKind;
            if (type == typeof(string))
            {
                return kind == JsonValueKind.String ? value.GetString() : kind == JsonValueKind.Null ? null : current;
            }
            if (type == typeof(bool))
            {
                return kind == JsonValueKind.True || kind == JsonValueKind.False ? value.GetBoolean() : current;
            }
            if (type.IsPrimitive || type.IsEnum)
            {
                if (kind != JsonValueKind.Number)
                {
                    return current;
                }
                long whole;
                try
                {
                    if (type == typeof(float) || type == typeof(double) || !value.TryGetInt64(out whole))
                    {
                        return type.IsEnum ? current : Convert.ChangeType(value.GetDouble(), type);
                    }
                    return type.IsEnum ? Enum.ToObject(type, whole) : Convert.ChangeType(whole, type);
                }
                catch (OverflowException)
                {
                    return current;
                }
            }
            if (element != null)
            {
                if (kind != JsonValueKind.Array)
                {
                    return current ?? Default(type, depth);
                }
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonElement item in value.EnumerateArray())
                {
                    items.Add(Read(element, item, Default(element, depth + 1), depth + 1));
                }
                if (!type.IsArray)
                {
                    return items;
                }
                Array array = Array.CreateInstance(element, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            if (depth > MaxDepth)
            {
                return current;
            }
            object target = current ?? Create(type);
            Fill(target, type, kind == JsonValueKind.Object ? value : _empty, depth);
            return target;
        }

        private static object Default(Type type, int depth)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            if (type == typeof(string) || depth > MaxDepth)
            {
                return null;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                return type.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(type);
            }
            return Read(type, _empty, null, depth);
        }

        // Serialized fields, base class first, in declaration order, of the types JsonUtility handles.
        private static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType)
            {
                List<FieldInfo> own = new List<FieldInfo>();
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Component.IsSerialized(field) && Serializable(field.FieldType, true))
                    {
                        own.Add(field);
                    }
                }
                fields.InsertRange(0, own);
            }
            return fields;
        }

        private static bool Serializable(Type type, bool collectionAllowed)
        {
            if (type.IsPrimitive && type != typeof(char) && type != typeof(IntPtr) && type != typeof(UIntPtr) || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                return collectionAllowed && Serializable(element, false);
            }
            return !type.IsGenericType && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type)
                && type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 ? type.GetElementType() : null;
            }
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        private static object Create(Type type)
        {
            return type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
