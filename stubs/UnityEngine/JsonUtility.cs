// Stand-in for Unity's engine: JsonUtility, with Unity's rules: public fields and [SerializeField] private fields
// (not [NonSerialized], static, readonly), of primitive, string, enum (as a number), [Serializable] class or
// struct, engine value types, and List<T>/T[] of those. No properties, no dictionaries, no polymorphism.
// Missing keys keep the values the constructor gave; classes without a parameterless constructor are still made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            var obj = Create(type);
            Overwrite(json, obj);
            return obj;
        }

        static void Overwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                ReadInto(doc.RootElement, objectToOverwrite);
            }
        }

        // ---- the field rules ----
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out var fs)) return fs;
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            fs = chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
                            && !f.IsDefined(typeof(CompilerGeneratedAttribute), false) && IsSerializableType(f.FieldType, true))
                .ToArray();
            return s_fields[type] = fs;
        }

        static bool IsSimple(Type t) => t.IsPrimitive || t == typeof(string) || t.IsEnum || t == typeof(decimal);

        static bool IsSerializableType(Type t, bool allowList)
        {
            if (IsSimple(t)) return true;
            // Fields whose type derives from Object are left out of both writing and reading here,
            // unlike Unity, which writes such a reference as its instance ID.
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            var elem = ElementType(t);
            if (elem != null) return allowList && IsSerializableType(elem, false);
            if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || t == typeof(object)) return false;
            if (t.IsGenericType && !t.IsValueType && t.GetGenericTypeDefinition() != typeof(List<>) && typeof(IEnumerable).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static object Create(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
            ? (t.IsValueType ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t))
            : Activator.CreateInstance(t, true);

        // ---- writing ----
        static void WriteObject(StringBuilder sb, object obj)
        {
            var fields = Fields(obj.GetType());
            sb.Append('{');
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0) sb.Append(',');
                WriteString(sb, fields[i].Name);
                sb.Append(':');
                WriteValue(sb, fields[i].GetValue(obj), fields[i].FieldType);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type t)
        {
            if (t == typeof(string)) { WriteString(sb, (string)v ?? ""); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)); return; }
            if (t == typeof(float)) { sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(double)) { sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(char)) { sb.Append((int)(char)v); return; }
            if (IsSimple(t)) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            var elem = ElementType(t);
            if (elem != null)
            {
                var list = (IList)v;
                sb.Append('[');
                for (int i = 0; list != null && i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    WriteValue(sb, list[i], elem);
                }
                sb.Append(']');
                return;
            }
            WriteObject(sb, v ?? Create(t));
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (var c in s)
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            sb.Append('"');
        }

        // ---- reading ----
        static void ReadInto(JsonElement e, object obj)
        {
            foreach (var f in Fields(obj.GetType()))
                if (e.TryGetProperty(f.Name, out var p))
                {
                    var cur = f.GetValue(obj);
                    var v = Read(p, f.FieldType, cur);
                    if (v != null || !f.FieldType.IsValueType) f.SetValue(obj, v);
                }
        }

        static object Read(JsonElement e, Type t, object current)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? null : e.GetRawText();
            if (IsSimple(t))
            {
                if (t == typeof(bool))
                    return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0)
                        || (e.ValueKind == JsonValueKind.String && bool.TryParse(e.GetString(), out var b) && b);
                string raw = e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Number ? e.GetRawText() : null;
                if (raw == null) return current;
                if (t.IsEnum)
                {
                    if (long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n)) return Enum.ToObject(t, n);
                    return Enum.TryParse(t, raw, out var en) ? en : current;
                }
                if (t == typeof(float)) return float.Parse(raw, CultureInfo.InvariantCulture);
                if (t == typeof(double)) return double.Parse(raw, CultureInfo.InvariantCulture);
                if (t == typeof(char)) return (char)int.Parse(raw, CultureInfo.InvariantCulture);
                if (decimal.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
                    return Convert.ChangeType(t == typeof(decimal) ? d : Math.Truncate(d), t, CultureInfo.InvariantCulture);
                return current;
            }
            var elem = ElementType(t);
            if (elem != null)
            {
                var items = new List<object>();
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (var x in e.EnumerateArray()) items.Add(Read(x, elem, IsSimple(elem) ? DefaultOf(elem) : null) ?? (IsSimple(elem) ? DefaultOf(elem) : Create(elem)));
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in items) list.Add(x);
                return list;
            }
            if (e.ValueKind != JsonValueKind.Object) return current;
            var obj = current ?? Create(t);
            ReadInto(e, obj);
            return obj;
        }

        static object DefaultOf(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;
    }
}
