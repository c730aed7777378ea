// Stand-in for Unity's JsonUtility over System.Text.Json: the public and [SerializeField] fields of
// [Serializable] types (and of the object handed in), enums as numbers, arrays and lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            return Write(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            object target = Activator.CreateInstance(type, true);
            Fill(target, JsonNode.Parse(json) as JsonObject);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => Fill(objectToOverwrite, JsonNode.Parse(json) as JsonObject);

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType));
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
        }

        static JsonNode Write(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case string s:
                    return JsonValue.Create(s);
                case bool b:
                    return JsonValue.Create(b);
                case Enum e:
                    return JsonValue.Create(Convert.ToInt64(e));
                case float f:
                    return JsonValue.Create(f);
                case double d:
                    return JsonValue.Create(d);
                case IConvertible c when value.GetType().IsPrimitive:
                    return JsonValue.Create(c.ToInt64(null));
                case IList list:
                    return new JsonArray(list.Cast<object>().Select(item => Write(item)).ToArray());
            }
            JsonObject obj = new JsonObject();
            foreach (FieldInfo f in Fields(value.GetType()))
            {
                object fieldValue = f.GetValue(value);
                if (fieldValue == null && (f.FieldType.IsArray || f.FieldType.IsGenericType))
                {
                    obj[f.Name] = new JsonArray();
                }
                else if (fieldValue == null && f.FieldType == typeof(string))
                {
                    obj[f.Name] = "";
                }
                else
                {
                    // Unity writes a serializable class field that is null as a new one with its defaults.
                    obj[f.Name] = Write(fieldValue ?? Activator.CreateInstance(f.FieldType, true));
                }
            }
            return obj;
        }

        static void Fill(object target, JsonObject json)
        {
            if (json == null)
            {
                return;
            }
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (json.TryGetPropertyValue(f.Name, out JsonNode node) && node != null)
                {
                    f.SetValue(target, Read(node, f.FieldType, f.GetValue(target)));
                }
            }
        }

        static object Read(JsonNode node, Type type, object existing)
        {
            if (type == typeof(string))
            {
                return node.GetValue<JsonElement>().ValueKind == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
            }
            if (type == typeof(bool))
            {
                return node.GetValue<bool>();
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, node.GetValue<long>());
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(node.GetValue<double>(), type);
            }
            if (type.IsArray)
            {
                JsonArray items = node.AsArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Read(items[i], type.GetElementType(), null), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonNode item in node.AsArray())
                {
                    list.Add(Read(item, type.GetGenericArguments()[0], null));
                }
                return list;
            }
            object target = existing ?? Activator.CreateInstance(type, true);
            Fill(target, node as JsonObject);
            return target;
        }
    }
}
