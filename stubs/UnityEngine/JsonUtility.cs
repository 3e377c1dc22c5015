// Stand-in for UnityEngine.JsonUtility: reads and writes the public and [SerializeField] fields as JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// This stub writes and reads top-level arrays and lists as JSON arrays, while Unity's
        /// JsonUtility handles only an object at the top level.
        /// </summary>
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
            return Write(obj, obj.GetType()).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        /// <summary>
        /// This stub builds any class, even a MonoBehaviour or ScriptableObject, for which Unity's
        /// FromJson throws.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            return (T)Read(JsonNode.Parse(json), typeof(T), null);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Fill(JsonNode.Parse(json).AsObject(), objectToOverwrite);
        }

        private static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                int at = 0;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Supported(f.FieldType))
                    {
                        fields.Insert(at++, f);
                    }
                }
            }
            return fields;
        }

        private static bool Supported(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
            {
                return true;
            }
            // Nested arrays and lists pass this test, though Unity's serializer leaves them out.
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Supported(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Supported(t.GetGenericArguments()[0]);
            }
            // UnityEngine.Object fields are skipped here, while Unity writes them as instance IDs.
            if (typeof(Object).IsAssignableFrom(t) || typeof(IEnumerable).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            // Any struct passes here, even one without [Serializable], which Unity would leave
            // out.
            return t.IsValueType || (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false));
        }

        private static JsonNode Write(object value, Type type)
        {
            if (type == typeof(string))
            {
                return JsonValue.Create((string)value ?? "");
            }
            if (type.IsEnum)
            {
                return JsonValue.Create(Convert.ToInt64(value));
            }
            if (type.IsPrimitive)
            {
                return JsonSerializer.SerializeToNode(value, type);
            }
            if (value is IList list)
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                JsonArray array = new JsonArray();
                foreach (object o in list)
                {
                    array.Add(Write(o, item));
                }
                return array;
            }
            if (value == null)
            {
                return typeof(IList).IsAssignableFrom(type) ? new JsonArray() : new JsonObject();
            }
            JsonObject json = new JsonObject();
            // Fields follow the runtime type here, while Unity writes only the field's declared
            // type.
            foreach (FieldInfo f in Fields(value.GetType()))
            {
                json[f.Name] = Write(f.GetValue(value), f.FieldType);
            }
            return json;
        }

        private static object Read(JsonNode node, Type type, object existing)
        {
            if (node == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, node.GetValue<long>());
            }
            if (type.IsPrimitive || type == typeof(string))
            {
                return node.Deserialize(type);
            }
            if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                JsonArray array = node.AsArray();
                IList list = type.IsArray ? Array.CreateInstance(item, array.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < array.Count; i++)
                {
                    object o = Read(array[i], item, null);
                    if (type.IsArray)
                    {
                        list[i] = o;
                    }
                    else
                    {
                        list.Add(o);
                    }
                }
                return list;
            }
            object obj = existing ?? Create(type);
            Fill(node.AsObject(), obj);
            return obj;
        }

        private static void Fill(JsonObject json, object obj)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (json.TryGetPropertyValue(f.Name, out JsonNode node))
                {
                    f.SetValue(obj, Read(node, f.FieldType, f.GetValue(obj)));
                }
            }
        }

        private static object Create(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
