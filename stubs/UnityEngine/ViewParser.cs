// Stand-in for Unity's prefab and scene loading (UnityEngine): builds GameObject trees from the plain view format
// (.view / .scene lists) described in the shared contract. The trees are built outside the scene (no life cycle).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class ViewParser
    {
        static Dictionary<string, Type> s_Types;
        static readonly Dictionary<(Type, string), MemberInfo> s_Members = new Dictionary<(Type, string), MemberInfo>();

        sealed class Assign { internal Component Target; internal string Member, Raw; internal int Line; }

        // rootName != null: a view (one root, named rootName, "/" = that root); null: a scene list (several roots).
        internal static List<GameObject> Parse(string text, string source, string rootName)
        {
            var roots = new List<GameObject>();
            var stack = new List<Transform>();
            var assigns = new List<Assign>();
            string[] lines = text.Replace("\r", "").Split('\n');
            for (int ln = 0; ln < lines.Length; ln++)
            {
                string line = lines[ln];
                string content = line.Trim();
                if (content.Length == 0 || content.StartsWith("#")) continue;
                int spaces = 0;
                while (spaces < line.Length && line[spaces] == ' ') spaces++;
                int depth = spaces / 2;
                string name = content, entries = "";
                int colon = content.IndexOf(": ", StringComparison.Ordinal);
                if (colon >= 0) { name = content.Substring(0, colon); entries = content.Substring(colon + 2); }
                else if (content.EndsWith(":")) name = content.Substring(0, content.Length - 1);

                var go = new GameObject(name.Trim(), true);
                if (depth == 0 || stack.Count == 0)
                {
                    if (depth != 0) Error(source, ln, "indented line without a parent");
                    roots.Add(go);
                    stack.Clear();
                }
                else
                {
                    if (depth > stack.Count) { Error(source, ln, "indent too deep"); depth = stack.Count; }
                    go.m_Transform.Link(stack[depth - 1], -1);
                    stack.RemoveRange(depth, stack.Count - depth);
                }
                stack.Add(go.m_Transform);

                foreach (string entry in Split(entries, ','))
                {
                    string e = entry.Trim();
                    if (e.Length == 0) continue;
                    try { ApplyEntry(go, e, assigns, ln); }
                    catch (Exception ex) { Error(source, ln, "'" + e + "': " + ex.Message); }
                }
                foreach (Component c in go.m_Components.ToArray())
                    foreach (RequireComponent rc in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                        foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                            if (req != null && !req.IsAbstract && go.GetComponent(req) == null) go.AddComponentInternal(req, true, false);
            }
            if (rootName != null && roots.Count > 0) roots[0].name = rootName;

            foreach (Assign a in assigns)
            {
                try { SetMember(a.Target, a.Member, a.Raw, roots, rootName != null); }
                catch (Exception ex) { Error(source, a.Line, a.Target.GetType().Name + "." + a.Member + "=" + a.Raw + ": " + (ex.InnerException ?? ex).Message); }
            }
            return roots;
        }

        static void Error(string source, int line, string msg) { Debug.LogError("view " + source + " line " + (line + 1) + ": " + msg); }

        static void ApplyEntry(GameObject go, string e, List<Assign> assigns, int ln)
        {
            int paren = e.IndexOf('(');
            int eq = e.IndexOf('=');
            if (e == "inactive") { go.m_ActiveSelf = false; return; }
            if (eq > 0 && (paren < 0 || eq < paren))
            {
                string key = e.Substring(0, eq).Trim(), val = e.Substring(eq + 1).Trim();
                Transform t = go.m_Transform;
                switch (key)
                {
                    case "tag": go.tag = Unquote(val); return;
                    case "layer": go.layer = int.Parse(val, CultureInfo.InvariantCulture); return;
                    case "pos": t.m_LocalPosition = (Vector3)Convert(val, typeof(Vector3), null, null, false); return;
                    case "rot": t.m_LocalRotation = Quaternion.Euler((Vector3)Convert(val, typeof(Vector3), null, null, false)); return;
                    case "scale": t.m_LocalScale = (Vector3)Convert(val, typeof(Vector3), null, null, false); return;
                }
                throw new FormatException("unknown property " + key);
            }
            string typeName = (paren < 0 ? e : e.Substring(0, paren)).Trim();
            Type type = FindType(typeName);
            if (type == null) throw new FormatException("unknown component type " + typeName);
            Component comp = type == typeof(Transform) ? go.m_Transform : go.AddComponentInternal(type, false, false);
            if (paren < 0) return;
            int close = e.LastIndexOf(')');
            string args = e.Substring(paren + 1, (close > paren ? close : e.Length) - paren - 1);
            foreach (string arg in Split(args, ','))
            {
                string a = arg.Trim();
                if (a.Length == 0) continue;
                int k = a.IndexOf('=');
                if (k <= 0) throw new FormatException("expected field=value, got " + a);
                assigns.Add(new Assign { Target = comp, Member = a.Substring(0, k).Trim(), Raw = a.Substring(k + 1).Trim(), Line = ln });
            }
        }

        // Splits at sep outside quotes, parentheses and brackets.
        internal static List<string> Split(string s, char sep)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && quoted) { i++; continue; }
                if (c == '"') quoted = !quoted;
                else if (quoted) continue;
                else if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') depth--;
                else if (c == sep && depth == 0) { parts.Add(s.Substring(start, i - start)); start = i + 1; }
            }
            parts.Add(s.Substring(start));
            return parts;
        }

        static string Unquote(string s)
        {
            if (s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"') return s;
            var sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length - 1) i++;
                sb.Append(s[i]);
            }
            return sb.ToString();
        }

        static Type FindType(string name)
        {
            if (s_Types == null)
            {
                s_Types = new Dictionary<string, Type>();
                var asms = new List<Assembly> { typeof(Component).Assembly };
                string stubs = typeof(Component).Assembly.GetName().Name;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    if (a.GetName().Name != "Game" && Array.Exists(a.GetReferencedAssemblies(), n => n.Name == stubs)) asms.Add(a);
                try { asms.Add(Assembly.Load(new AssemblyName("Game"))); } catch { }
                foreach (Assembly a in asms)   // game types win over stand-ins of the same name
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = Array.FindAll(ex.Types, t => t != null); }
                    foreach (Type t in types)
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition) s_Types[t.Name] = t;
                }
            }
            return s_Types.TryGetValue(name, out Type found) ? found : null;
        }

        static MemberInfo FindMember(Type type, string name)
        {
            if (s_Members.TryGetValue((type, name), out MemberInfo m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && m == null; t = t.BaseType) m = t.GetField(name, flags);
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.GetSetMethod(true) != null) m = p;
            }
            s_Members[(type, name)] = m;
            return m;
        }

        static void SetMember(Component target, string member, string raw, List<GameObject> roots, bool view)
        {
            MemberInfo m = FindMember(target.GetType(), member);
            if (m is FieldInfo f) f.SetValue(target, Convert(raw, f.FieldType, target.m_GameObject, roots, view));
            else if (m is PropertyInfo p) p.SetValue(target, Convert(raw, p.PropertyType, target.m_GameObject, roots, view));
            else throw new MissingMemberException("no field or settable property " + member);
        }

        static float[] Numbers(string raw)
        {
            string s = raw.Trim().TrimStart('(').TrimEnd(')');
            List<string> parts = Split(s, ',');
            var n = new float[parts.Count];
            for (int i = 0; i < n.Length; i++) n[i] = float.Parse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            return n;
        }
        static float At(float[] n, int i, float dflt) { return i < n.Length ? n[i] : dflt; }

        static object Convert(string raw, Type type, GameObject context, List<GameObject> roots, bool view)
        {
            raw = raw.Trim();
            if (type == typeof(string) || type == typeof(object)) return raw == "null" && type == typeof(object) ? null : Unquote(raw);
            if (!type.IsValueType && (raw == "null" || raw.Length == 0)) return null;
            if (type == typeof(bool)) return bool.Parse(raw);
            if (type.IsEnum) return Enum.Parse(type, raw.Replace('|', ','), true);
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector3)) { float[] n = Numbers(raw); return new Vector3(At(n, 0, 0), At(n, 1, 0), At(n, 2, 0)); }
            if (type == typeof(Vector2)) { float[] n = Numbers(raw); return new Vector2(At(n, 0, 0), At(n, 1, 0)); }
            if (type == typeof(Color)) { float[] n = Numbers(raw); return new Color(At(n, 0, 0), At(n, 1, 0), At(n, 2, 0), At(n, 3, 1)); }
            if (type == typeof(Quaternion))
            {
                float[] n = Numbers(raw);
                return n.Length == 4 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(new Vector3(At(n, 0, 0), At(n, 1, 0), At(n, 2, 0)));
            }
            if (type == typeof(Rect)) { float[] n = Numbers(raw); return new Rect(At(n, 0, 0), At(n, 1, 0), At(n, 2, 0), At(n, 3, 0)); }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                string inner = raw.StartsWith("[") && raw.EndsWith("]") ? raw.Substring(1, raw.Length - 2) : raw;
                var items = new List<object>();
                if (inner.Trim().Length > 0)
                    foreach (string item in Split(inner, ';')) items.Add(Convert(item, et, context, roots, view));
                if (type.IsArray)
                {
                    Array arr = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object o in items) list.Add(o);
                return list;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Resolve(raw, context, roots, view);
                if (go == null) throw new FormatException("no object at " + raw);
                if (type == typeof(GameObject)) return go;
                Component c = go.GetComponent(type);
                if (c == null) throw new FormatException(raw + " has no " + type.Name);
                return c;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                string name = Unquote(raw);
                if (type == typeof(TextAsset) || type == typeof(AudioClip))
                {
                    Object o = Resources.Load(name, type);
                    if (o == null) throw new FormatException("no " + type.Name + " asset " + name);
                    return o;
                }
                return Resources.NamedAsset(type, name);
            }
            return System.Convert.ChangeType(Unquote(raw), type, CultureInfo.InvariantCulture);
        }

        // "/" is the view root, "/A/B" a path under it; in a scene list "/Root/A" starts with a root's name.
        // A path without "/" in front is relative to the object that holds the component.
        static GameObject Resolve(string path, GameObject context, List<GameObject> roots, bool view)
        {
            path = Unquote(path);
            if (!path.StartsWith("/"))
                return context == null ? null : context.m_Transform.Find(path)?.m_GameObject;
            string rest = path.Substring(1).Trim('/');
            if (view)
            {
                if (roots.Count == 0) return null;
                return rest.Length == 0 ? roots[0] : roots[0].m_Transform.Find(rest)?.m_GameObject;
            }
            int slash = rest.IndexOf('/');
            string rootName = slash < 0 ? rest : rest.Substring(0, slash);
            foreach (GameObject r in roots)
                if (r.name == rootName)
                {
                    if (slash < 0) return r;
                    Transform t = r.m_Transform.Find(rest.Substring(slash + 1));
                    if (t != null) return t.m_GameObject;
                }
            return null;
        }
    }
}
