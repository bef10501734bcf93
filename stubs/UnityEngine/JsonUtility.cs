// Stand-in for the Unity engine, written to run these scripts without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine {
    public static class JsonUtility {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) {
            if (obj == null) return "";
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Serial.WriteObject(w, obj, 0);
            return System.Text.Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) {
            if (string.IsNullOrWhiteSpace(json)) return default;
            // Unity throws for a type derived from MonoBehaviour or ScriptableObject, but this
            // stub builds the instance anyway, through its parameterless constructor or as an
            // uninitialized object.
            var obj = Serial.New(typeof(T));
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) {
            using var doc = Serial.Parse(json);
            Serial.Read(doc.RootElement, objectToOverwrite, null, 0);
        }
    }

    static class Serial {
        static readonly Assembly Stubs = typeof(Object).Assembly;
        static readonly object Skip = new object();
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly HashSet<Type> s_roots = new HashSet<Type> {
            typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject)
        };
        static readonly Dictionary<(Type, bool), FieldInfo[]> s_fields = new();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static JsonDocument Parse(string json) {
            try {
                return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            } catch (JsonException e) {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        internal static object New(Type t) =>
            t.IsValueType || t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        internal static FieldInfo[] Fields(Type type, bool all) {
            lock (s_fields) {
                if (s_fields.TryGetValue((type, all), out var cached)) return cached;
                List<FieldInfo> list = new();
                for (var t = type; t != null && !s_roots.Contains(t); t = t.BaseType)
                    foreach (var f in t.GetFields(Declared))
                        if (all && t.Assembly == Stubs || !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                            list.Add(f);
                return s_fields[(type, all)] = list.ToArray();
            }
        }

        internal static Type Element(Type t) =>
            t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool IsRecord(Type t) =>
            !t.IsAbstract && !t.IsInterface && !t.IsPrimitive && !t.IsEnum && t != typeof(string) && Element(t) == null
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && !(t.Namespace ?? "").StartsWith("System") && (t.Assembly == Stubs || t.IsDefined(typeof(SerializableAttribute), false));

        static bool Supported(Type t) {
            var e = Element(t);
            if (e != null) return Element(e) == null && Supported(e);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsRecord(t);
        }

        internal static object Build(Type t, List<object> items) {
            var e = Element(t);
            if (t.IsArray) {
                var a = Array.CreateInstance(e, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            var list = (IList)Activator.CreateInstance(t);
            foreach (var item in items) list.Add(item);
            return list;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth) {
            foreach (var f in Fields(src.GetType(), true)) {
                var v = CopyValue(f.GetValue(src), map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth) {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Delegate) return Skip;
            if (Element(t) is Type e) {
                List<object> items = new();
                foreach (var item in (IEnumerable)v) {
                    var c = CopyValue(item, map, depth + 1);
                    if (c != Skip) items.Add(c); else if (t.IsArray) items.Add(e.IsValueType ? Activator.CreateInstance(e) : null);
                }
                return Build(t, items);
            }
            if (map.TryGetValue(v, out var done)) return done;
            if (depth > 10 || !IsRecord(t)) return Skip;
            var copy = New(t);
            map[v] = copy;
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        internal static void Read(JsonElement e, object target, Func<string, Type, Object> resolve, int depth) {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (var f in Fields(target.GetType(), false))
                if (e.TryGetProperty(f.Name, out var p)) {
                    var v = Value(p, f.FieldType, f.GetValue(target), resolve, depth);
                    if (v != Skip) f.SetValue(target, v);
                }
        }

        static object Value(JsonElement p, Type t, object existing, Func<string, Type, Object> resolve, int depth) {
            try {
                if (typeof(Object).IsAssignableFrom(t))
                    return resolve == null ? Skip : p.ValueKind == JsonValueKind.String ? resolve(p.GetString(), t) : null;
                if (t == typeof(string)) return p.ValueKind == JsonValueKind.String ? p.GetString() : Skip;
                if (t == typeof(bool)) return p.GetBoolean();
                if (t.IsEnum) return p.ValueKind == JsonValueKind.String ? Enum.Parse(t, p.GetString(), true) : Enum.ToObject(t, p.GetInt64());
                if (t.IsPrimitive) {
                    object n = p.ValueKind == JsonValueKind.String ? p.GetString() : p.TryGetInt64(out var l) ? l : p.GetDouble();
                    return Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
                }
                if (Element(t) is Type et) {
                    if (p.ValueKind != JsonValueKind.Array) return Skip;
                    List<object> items = new();
                    foreach (var item in p.EnumerateArray()) {
                        var v = Value(item, et, null, resolve, depth + 1);
                        items.Add(v != Skip ? v : et.IsValueType ? Activator.CreateInstance(et) : null);
                    }
                    return Build(t, items);
                }
                if (IsRecord(t) && depth < 10 && p.ValueKind == JsonValueKind.Object) {
                    var obj = existing ?? New(t);
                    Read(p, obj, resolve, depth + 1);
                    return obj;
                }
            } catch (Exception ex) when (ex is InvalidOperationException || ex is FormatException || ex is OverflowException || ex is ArgumentException) {
            }
            return Skip;
        }

        internal static void WriteObject(Utf8JsonWriter w, object obj, int depth) {
            w.WriteStartObject();
            foreach (var f in Fields(obj.GetType(), false))
                if (Supported(f.FieldType)) {
                    w.WritePropertyName(f.Name);
                    Write(w, f.GetValue(obj), f.FieldType, depth + 1);
                }
            w.WriteEndObject();
        }

        static void Write(Utf8JsonWriter w, object v, Type t, int depth) {
            if (typeof(Object).IsAssignableFrom(t)) w.WriteRawValue("{\"instanceID\":" + (v is Object o && o ? o.GetInstanceID() : 0) + "}");
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t.IsPrimitive || t == typeof(string)) w.WriteRawValue(JsonSerializer.Serialize(v ?? "", t, Options));
            else if (Element(t) is Type e) {
                w.WriteStartArray();
                if (v != null) foreach (var item in (IEnumerable)v) Write(w, item, e, depth + 1);
                w.WriteEndArray();
            } else if (depth < 10) WriteObject(w, v ?? New(t), depth);
            else w.WriteNullValue();
        }
    }
}
