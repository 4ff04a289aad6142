// Stand-in for the Unity engine: what scene and prefab files would hold. The scene table, blank placeholder objects, serialized-field filling, and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    // The scene table: for each scene (in build order) the objects the scene holds, by path, and the
    // component type names on each.
    internal static class Scenes
    {
        // fields: a component's serialized references to other objects of the scene (field name -> path, or path#Type for one of several components there; "" leaves it null, as a scene whose code sets the field itself; an array of assets: their names, comma-separated; a number field: its value; an array of components: their objects' paths, comma-separated).
        // rows: a list whose rows the code makes; a child looked up there is found once made (the objects listed under it are there).
        // real: the object holds only what the table lists and the code adds (no blank children or components).
        // tag: the object's tag. position: its local x, y (where the code reads places from the scene).
        class SceneObject { public string path; public string[] components; public bool active = true; public Dictionary<string, string> fields; public bool rows, real; public string tag; public float[] position; }
        class Scene { public string name; public List<SceneObject> objects = new List<SceneObject>(); }

        static List<Scene> s_Scenes = new List<Scene>();
        // The component types the current scene's table lists: the scene holds those itself, so a reference left null is the scene's one (none yet: null), never a second, blank one.
        static readonly HashSet<Type> s_Listed = new HashSet<Type>();
        internal static bool Listed(Type t) { return s_Listed.Contains(t); }

        internal static int Count { get { return s_Scenes.Count; } }
        internal static string Name(int i) { return i >= 0 && i < s_Scenes.Count ? s_Scenes[i].name : ""; }

        internal static void Load(string path)
        {
            var opts = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            s_Scenes = JsonSerializer.Deserialize<List<Scene>>(File.ReadAllText(path), opts) ?? new List<Scene>();
        }

        internal static void Build(int index)
        {
            var scene = s_Scenes[index];
            var inactive = new List<GameObject>();
            s_Listed.Clear();
            foreach (var so in scene.objects)
                foreach (var typeName in so.components ?? new string[0])
                    if (Engine.FindType(typeName) is Type lt && lt.Assembly.GetName().Name == "Assembly-CSharp") s_Listed.Add(lt);
            foreach (var so in scene.objects)
            {
                var go = MakePath(so.path);
                if (!so.active) inactive.Add(go);
                if (so.rows) go.transform.m_Rows = true;
                if (so.real) go.m_Placeholder = false;
                if (so.tag != null) go.tag = so.tag;
                if (so.position != null) go.transform.localPosition = new Vector3(so.position[0], so.position[1], 0f);
                foreach (var typeName in so.components ?? new string[0])
                {
                    var t = Engine.FindType(typeName);
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                    {
                        Debug.Log("Scene " + scene.name + ": component type " + typeName + " not found, skipped");
                        continue;
                    }
                    // one already made (an earlier row's reference to it) gets this row's references
                    var made = t != typeof(Transform) ? go.GetExistingComponent(t) : null;
                    if (made != null && so.fields == null) continue;
                    var c = made ?? Engine.AddComponent(go, t, so.fields == null);
                    if (so.fields == null || c == null) continue;
                    // the scene's references are set (their objects made) before the rest is filled with blanks
                    foreach (var kv in so.fields)
                    {
                        var f = Placeholders.SerializedFields(t, typeof(Component)).FirstOrDefault(x => x.Name == kv.Key);
                        if (f == null || kv.Value.Length == 0) continue;
                        if (f.FieldType.IsPrimitive) { f.SetValue(c, Convert.ChangeType(kv.Value, f.FieldType, System.Globalization.CultureInfo.InvariantCulture)); continue; }
                        var et = f.FieldType.IsArray ? f.FieldType.GetElementType() : null;
                        if (et != null && typeof(Object).IsAssignableFrom(et) && !typeof(Component).IsAssignableFrom(et) && et != typeof(GameObject))
                        {
                            // a list of assets the scene names (e.g. audio clips): blank assets of those names
                            var names = kv.Value.Split(',');
                            var arr = Array.CreateInstance(et, names.Length);
                            for (int i = 0; i < names.Length; i++) arr.SetValue(Placeholders.MakeAsset(names[i].Trim(), et), i);
                            f.SetValue(c, arr);
                            continue;
                        }
                        if (et != null && typeof(Component).IsAssignableFrom(et))
                        {
                            // an array of the scene's components: their objects' paths, comma-separated
                            var paths = kv.Value.Split(',');
                            var arr = Array.CreateInstance(et, paths.Length);
                            for (int i = 0; i < paths.Length; i++) arr.SetValue(MakePath(paths[i].Trim()).GetComponent(et), i);
                            f.SetValue(c, arr);
                            continue;
                        }
                        var at = kv.Value.Split('#');
                        var target = MakePath(at[0]);
                        f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)target : target.GetComponent(at.Length > 1 ? Engine.FindType(at[1]) : f.FieldType));
                    }
                    Placeholders.Fill(c, 0, so.fields);
                }
            }
            foreach (var go in inactive) go.SetActive(false);
        }

        static GameObject MakePath(string path)
        {
            var parts = path.Split('/');
            GameObject cur = Engine.RootObjects().FirstOrDefault(r => r.name == parts[0] && !r.m_DontDestroyOnLoad);
            if (cur == null) cur = new GameObject(parts[0], true);
            for (int i = 1; i < parts.Length; i++)
            {
                Transform next = null;
                foreach (var c in cur.transform.m_Children) if (c.name == parts[i]) { next = c; break; }
                if (next == null)
                {
                    var g = new GameObject(parts[i], true);
                    g.transform.SetParent(cur.transform, false);
                    next = g.transform;
                }
                cur = next.gameObject;
            }
            return cur;
        }
    }

    internal static class Placeholders
    {
        const int MaxDepth = 4;
        static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
        static readonly Dictionary<Type, string> s_MasterData = new Dictionary<Type, string>();
        static int s_FillBudget;

        internal static void Reset() { s_Resources.Clear(); }

        internal static GameObject MakeBlankRoot(string name)
        {
            var go = new GameObject(name, true);
            Debug.Log("Placeholder: blank object " + name);
            return go;
        }

        internal static Transform MakeBlankChild(Transform parent, string name)
        {
            var go = new GameObject(name, true, parent.gameObject.m_IsAsset);
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        internal static Component AddBlankComponent(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return null;
            // A component of this type that is still being made (its fields or Awake asking for one
            // more of its own kind) gets no blank: that would never end.
            if (Engine.IsConstructing(type)) return null;
            // Each blank the code asks for gets its own fill budget, as a scene object does.
            int outer = s_FillBudget;
            s_FillBudget = 3000;
            try { return Engine.AddComponent(go, type, true, 1); }
            finally { s_FillBudget = outer; }
        }

        internal static Object LoadResource(string path, Type type)
        {
            if (path == null) return null;
            string key = type.FullName + ":" + path;
            if (s_Resources.TryGetValue(key, out var o) && o) return o;
            o = MakeAsset(path.Contains("/") ? path.Substring(path.LastIndexOf('/') + 1) : path, type);
            s_Resources[key] = o;
            return o;
        }

        // A blank asset of a type: a prefab (a GameObject not in the scene), a component on one,
        // a ScriptableObject (from its master-data file if one ships), or a bare asset.
        internal static Object MakeAsset(string name, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject))
                return AddPrefabComponents(new GameObject(name, true, true));
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, true, true);
                return type == typeof(Transform) ? go.transform : AddBlankComponent(go, type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return MakeScriptableObject(type, name);
            if (type.IsAbstract) return null;
            try
            {
                var o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            catch (Exception) { return null; }
        }

        // The prefab table (prefabs.json beside the scene table): the component type names a named prefab holds, as the scene table lists a scene's.
        static Dictionary<string, string[]> s_Prefabs;

        static GameObject AddPrefabComponents(GameObject go)
        {
            if (s_Prefabs == null)
            {
                var path = Path.Combine(AppContext.BaseDirectory, "prefabs.json");
                s_Prefabs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path), new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }) : new Dictionary<string, string[]>();
            }
            if (s_Prefabs.TryGetValue(go.name, out var types))
                foreach (var entry in types)
                {
                    // "child/...": on the prefab's child of that name (one its components' fields made)
                    var on = entry.Contains('/') ? go.transform.Find(entry.Substring(0, entry.IndexOf('/')))?.gameObject ?? go : go;
                    var typeName = entry.Substring(entry.IndexOf('/') + 1);
                    // "field=value": a value the prefab gives a serialized field of its components
                    var kv = typeName.Split('=');
                    if (kv.Length == 2)
                    {
                        foreach (var c in on.GetComponents<Component>())
                            if (SerializedFields(c.GetType(), typeof(Component)).FirstOrDefault(f => f.Name == kv[0]) is FieldInfo f)
                                // "." for a component field: that component on the same object
                                f.SetValue(c, kv[1] == "." ? on.GetComponent(f.FieldType) : Convert.ChangeType(kv[1], f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else if (Engine.FindType(typeName) is Type t) AddBlankComponent(on, t);
                }
            return go;
        }

        static string MasterDataPath(Type type)
        {
            return Path.Combine(AppContext.BaseDirectory, "MasterData", type.Name + ".json");
        }

        internal static ScriptableObject MakeScriptableObject(Type type, string name)
        {
            if (type.IsAbstract) return null;
            ScriptableObject so = null;
            var path = MasterDataPath(type);
            if (File.Exists(path))
            {
                try
                {
                    var opts = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = false };
                    so = (ScriptableObject)JsonSerializer.Deserialize(File.ReadAllText(path), type, opts);
                }
                catch (Exception e) { Debug.LogError("MasterData " + type.Name + ": " + e.Message); }
            }
            if (so == null) so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            FillPlain(so, 0);
            Engine.InvokeMessage(so, "Awake");
            Engine.InvokeMessage(so, "OnEnable");
            return so;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
            if (f.IsNotSerialized) return false;
            if (f.IsPublic) return true;
            return f.IsDefined(typeof(SerializeField), true);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type, Type stop)
        {
            for (var t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        // Fills the null serialized references of a component made from the scene table or a placeholder.
        internal static void Fill(Component c, int depth, Dictionary<string, string> leaveNull = null)
        {
            if (depth == 0) s_FillBudget = 3000;
            Type stop = c is MonoBehaviour ? typeof(MonoBehaviour) : typeof(Component);
            foreach (var f in SerializedFields(c.GetType(), stop))
            {
                object v;
                if (leaveNull != null && leaveNull.TryGetValue(f.Name, out var p) && p.Length == 0) continue;
                try { v = f.GetValue(c); } catch { continue; }
                if (v != null && !(v is Object uo && !uo) && !(v is string s && s.Length == 0)) continue;
                // A text the missing prefab would hold (e.g. an animation's texture path) is a blank named after its field.
                var blank = f.FieldType == typeof(string) && f.DeclaringType.Assembly.GetName().Name == "Assembly-CSharp"
                    ? (f.Name.StartsWith("m_") ? f.Name.Substring(2) : f.Name)
                    : BlankFor(f.FieldType, f.Name, c.gameObject, depth);
                // An animation prefab's movie name (LWF's lwfName) is the name of the object it sits on.
                if (f.FieldType == typeof(string) && f.Name == "lwfName") blank = c.gameObject.name;
                if (blank != null) f.SetValue(c, blank);
            }
        }

        // Plain serializable values (strings, arrays, lists, [Serializable] classes) as Unity's
        // deserializer leaves them, without engine objects.
        internal static void FillPlain(object o, int depth)
        {
            Type stop = o is MonoBehaviour ? typeof(MonoBehaviour) : o is ScriptableObject ? typeof(ScriptableObject) : typeof(object);
            foreach (var f in SerializedFields(o.GetType(), stop))
            {
                if (f.GetValue(o) != null) continue;
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                var v = PlainBlank(f.FieldType, depth);
                if (v != null) f.SetValue(o, v);
            }
        }

        static object PlainBlank(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray && t.GetArrayRank() == 1) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (depth < MaxDepth && t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
                && t.Namespace != "System" && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                try
                {
                    var o = Activator.CreateInstance(t, true);
                    FillPlain(o, depth + 1);
                    return o;
                }
                catch { return null; }
            }
            return null;
        }

        static object BlankFor(Type t, string fieldName, GameObject owner, int depth)
        {
            if (!typeof(Object).IsAssignableFrom(t)) return PlainBlank(t, depth);
            if (depth >= MaxDepth || s_FillBudget <= 0) return null;
            s_FillBudget--;
            string name = fieldName.StartsWith("m_") ? fieldName.Substring(2) : fieldName;
            if (t == typeof(GameObject) || t == typeof(Object))
            {
                var go = new GameObject(name, true, owner.m_IsAsset);
                go.transform.SetParent(owner.transform, false);
                return go;
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract || t.ContainsGenericParameters) return null;
                if (Scenes.Listed(t)) return Object.FindObjectOfType(t);
                var go = new GameObject(name, true, owner.m_IsAsset);
                go.transform.SetParent(owner.transform, false);
                if (t == typeof(Transform)) return go.transform;
                if (Engine.IsConstructing(t)) { Object.Destroy(go); return null; }
                return Engine.AddComponent(go, t, true, depth + 1);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                if (!s_SharedSO.TryGetValue(t, out var so) || !so)
                    s_SharedSO[t] = so = MakeScriptableObject(t, name);
                return so;
            }
            return MakeAsset(name, t);
        }

        // A ScriptableObject asset is one object however many fields point at it.
        static readonly Dictionary<Type, ScriptableObject> s_SharedSO = new Dictionary<Type, ScriptableObject>();
    }

    // Instantiate: copies a GameObject hierarchy (or one object) with its serialized fields; references
    // inside the copied hierarchy point at the copies, as in Unity.
    internal static class Cloner
    {
        static readonly HashSet<Component> s_Used = new HashSet<Component>();

        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                foreach (var f in AllFields(original.GetType(), typeof(Object)))
                    f.SetValue(copy, f.GetValue(original));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            s_Used.Clear();
            Engine.BeginDeferAwake();
            GameObject clone;
            try
            {
                clone = CopyTree(srcGo, null, map);
                foreach (var kv in map.ToList())
                    if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
                clone.name = srcGo.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, false);
                if (pos.HasValue) clone.transform.position = pos.Value;
                if (rot.HasValue) clone.transform.rotation = rot.Value;
            }
            finally { Engine.EndDeferAwake(); }
            return original is Component oc ? (Object)map[oc] : clone;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.m_Placeholder, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = CreateBare(go, c.GetType());
                if (copy == null) continue;
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
            }
            foreach (var ch in src.transform.m_Children.ToArray())
                if (!ch.m_Destroyed) CopyTree(ch.gameObject, go.transform, map);
            return go;
        }

        // Adds a component without Awake; the Awake comes once its fields are copied.
        static Component CreateBare(GameObject go, Type t)
        {
            // a component that a RequireComponent already brought along is reused
            foreach (var x in go.m_Components)
                if (x.GetType() == t && !s_Used.Contains(x)) { s_Used.Add(x); return x; }
            var c = Engine.AddComponent(go, t, false);
            if (c != null) s_Used.Add(c);
            return c;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            Type stop = src is MonoBehaviour ? typeof(MonoBehaviour) : typeof(Component);
            foreach (var f in Placeholders.SerializedFields(src.GetType(), stop))
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            // built-in components keep their properties in auto-property backing fields
            if (!(src is MonoBehaviour))
                foreach (var f in AllFields(src.GetType(), typeof(Component)))
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // a serialized callback (a [Serializable] class holding a delegate, as NGUI's EventDelegate keeps
            // target and method) is copied, its method bound to the copy of its target where the target was copied
            if (v != null && v.GetType().IsClass && v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate)
                && AllFields(v.GetType(), typeof(object)).Any(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
            {
                var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
                foreach (var f in AllFields(v.GetType(), typeof(object)))
                {
                    var fv = f.GetValue(v);
                    if (fv is Delegate d && d.Target is Object t && map.TryGetValue(t, out var nt))
                        fv = Delegate.CreateDelegate(d.GetType(), nt, d.Method);
                    f.SetValue(copy, fv);
                }
                return copy;
            }
            if (v is Array a && a.Rank == 1 && !(v is byte[]))
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) nl.Add(CopyValue(x, map));
                return nl;
            }
            return v;
        }

        static IEnumerable<FieldInfo> AllFields(Type type, Type stop)
        {
            for (var t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsStatic && !f.IsLiteral) yield return f;
        }
    }
}
