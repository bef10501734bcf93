// Stand-in for the Unity engine, written to run these scripts without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Resources {
        static string s_root;
        static readonly Dictionary<string, Object> s_cache = new();
        static readonly Dictionary<string, Type> s_types = new();

        public static string rootPath {
            get => s_root ??= Path.Combine(AppContext.BaseDirectory, "Resources");
            set { s_root = value; ClearCache(); }
        }

        internal static void ClearCache() => s_cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type) {
            // Assets are read straight from files under rootPath, chosen by extension (.prefab,
            // .asset, then .json, .txt or .bytes); Unity loads them from the Resources folders
            // packed into the build.
            var file = Path.Combine(rootPath, path);
            Object o = null;
            if ((type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type)) && File.Exists(file + ".prefab")) {
                var go = (GameObject)Cached(path + ".prefab", () => LoadPrefab(path, file + ".prefab"));
                o = type.IsAssignableFrom(typeof(GameObject)) ? go : go?.GetComponent(type);
            } else if ((typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object)) && File.Exists(file + ".asset")) {
                o = Cached(path + ".asset", () => LoadAsset(path, file + ".asset", type));
            } else if (type.IsAssignableFrom(typeof(TextAsset)) && new[] { ".json", ".txt", ".bytes" }.FirstOrDefault(x => File.Exists(file + x)) is string ext) {
                o = Cached(path + ".text", () => new TextAsset(File.ReadAllText(file + ext), File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) });
            } else if (type == typeof(Sprite) || type == typeof(AudioClip) || typeof(Texture).IsAssignableFrom(type) && !type.IsAbstract) {
                o = Cached(path + "|" + type.Name, () => {
                    // Sprites, audio clips and textures are made empty whether or not any file
                    // exists at the path; Unity returns null when there is no such asset.
                    var art = (Object)Activator.CreateInstance(type, true);
                    art.name = Path.GetFileName(path);
                    // Every clip gets a fixed length of one second; in Unity the length comes from
                    // the audio data.
                    if (art is AudioClip clip) clip.length = 1f;
                    return art;
                });
            }
            return type.IsInstanceOfType(o) ? o : null;
        }

        static Object Cached(string key, Func<Object> load) {
            if (s_cache.TryGetValue(key, out var o) && o) return o;
            return s_cache[key] = load();
        }

        static Object LoadAsset(string path, string file, Type type) {
            using var doc = Serial.Parse(File.ReadAllText(file));
            if (doc.RootElement.TryGetProperty("$type", out var name)) type = FindType(name.GetString()) ?? type;
            if (type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type)) {
                Debug.LogError("Resources: " + path + ".asset names no ScriptableObject type");
                return null;
            }
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = Path.GetFileName(path);
            s_cache[path + ".asset"] = so;
            Serial.Read(doc.RootElement, so, Load, 0);
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
            return so;
        }

        internal static Type FindType(string name) {
            lock (s_types) {
                if (s_types.TryGetValue(name, out var t)) return t;
                t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
                if (t != null) s_types[name] = t;
                return t;
            }
        }

        // Prefab file: line 1 = root component types (comma-separated full names; a leading '-' makes the object inactive).
        // Further lines: "[-]child/path: Type, Type" (no types: a plain object; a path may repeat; '#' starts a comment line).
        // Then every null serialized GameObject/Component field is bound to the nearest descendant named like the field
        // (name as written or without a leading "m_"/"_", any case), given that component if missing; with no such
        // descendant a direct child named like the field (without prefix) is created. Arrays and List<T> fields take the
        // descendants "<name>0", "<name>1", ... while they exist (none: left null). Children of RectTransform objects get one.
        static GameObject LoadPrefab(string path, string file) {
            var lines = File.ReadAllLines(file);
            var root = new GameObject(Path.GetFileName(path)) { m_hidden = true };
            for (int i = 0; i < lines.Length; i++) {
                var line = lines[i].Trim();
                if (i > 0 && (line.Length == 0 || line.StartsWith("#"))) continue;
                bool inactive = line.StartsWith("-");
                if (inactive) line = line.Substring(1).Trim();
                var go = root;
                if (i > 0) {
                    int colon = line.IndexOf(':');
                    foreach (var part in (colon < 0 ? line : line.Substring(0, colon)).Split('/', StringSplitOptions.RemoveEmptyEntries))
                        go = go.transform.Find(part.Trim())?.gameObject ?? Child(go, part.Trim());
                    line = colon < 0 ? "" : line.Substring(colon + 1);
                }
                if (inactive) go.m_activeSelf = false;
                foreach (var name in line.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0)) {
                    var type = FindType(name);
                    if (type == null) Debug.LogError("Resources: unknown type " + name + " in " + path + ".prefab");
                    else if (!go.m_components.Any(c => c.GetType() == type)) go.AddComponent(type);
                }
            }
            // Unlike a Unity prefab, whose references are stored in the asset, references here are
            // found by name on load, and missing children or components are created.
            List<GameObject> queue = new();
            root.Collect(queue);
            for (int i = 0; i < queue.Count; i++)
                foreach (var c in queue[i].m_components.ToArray())
                    foreach (var f in Serial.Fields(c.GetType(), false)) Bind(c, f, queue);
            return root;
        }

        static GameObject Child(GameObject parent, string name) {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            if (parent.transform is RectTransform) go.ToRect();
            return go;
        }

        static bool IsRef(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

        static void Bind(Component c, FieldInfo f, List<GameObject> queue) {
            var go = c.gameObject;
            var type = f.FieldType;
            var name = f.Name.StartsWith("<") ? f.Name.Substring(1, f.Name.IndexOf('>') - 1) : f.Name;
            var bare = name.StartsWith("m_") ? name.Substring(2) : name.TrimStart('_');
            var value = f.GetValue(c);
            if (Serial.Element(type) is Type e) {
                if (!IsRef(e) || value is ICollection existing && existing.Count > 0) return;
                List<object> items = new();
                for (int n = 0; Search(go, name + n, bare + n) is GameObject child; n++)
                    if (Ref(child, e, queue) is object r) items.Add(r);
                if (items.Count == 0) return;
                f.SetValue(c, Serial.Build(type, items));
                return;
            }
            if (!IsRef(type) || value != null) return;
            var target = Search(go, name, bare);
            if (target is null) {
                int depth = 0;
                for (var t = go.transform; t is not null; t = t.m_parent) depth++;
                if (type.IsAbstract || depth > 12) return;
                target = Child(go, bare);
                queue.Add(target);
            }
            var v = Ref(target, type, queue);
            if (v != null) f.SetValue(c, v);
        }

        static object Ref(GameObject go, Type type, List<GameObject> queue) {
            if (type == typeof(GameObject)) return go;
            var c = go.GetComponent(type);
            if (c is null && !type.IsAbstract) {
                c = go.AddComponent(type);
                queue.Add(go);
            }
            return c;
        }

        static GameObject Search(GameObject go, string a, string b) {
            var queue = new Queue<Transform>(go.transform.m_children);
            while (queue.Count > 0) {
                var t = queue.Dequeue();
                var n = t.gameObject.name;
                if (string.Equals(n, a, StringComparison.OrdinalIgnoreCase) || string.Equals(n, b, StringComparison.OrdinalIgnoreCase)) return t.gameObject;
                foreach (var child in t.m_children) queue.Enqueue(child);
            }
            return null;
        }
    }
}
