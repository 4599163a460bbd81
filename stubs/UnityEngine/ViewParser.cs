// Stand-in for Unity's prefab and scene loading (UnityEngine): builds GameObject trees from the plain view format
// (.view / .scene lists) that the README describes. The trees are built outside the scene (no life cycle).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    internal static class ViewParser
    {
        static Dictionary<string, Type> s_Types;
        static readonly Dictionary<(Type, string), MemberInfo> s_Members = new Dictionary<(Type, string), MemberInfo>();

        sealed class Assign { internal Component Target; internal string Member, Raw; internal int Line; }

        // rootName != null: a view (one root, named rootName, "/" = that root); null: a scene list (several roots).
        // A line is "Name" or "Name: entry, entry...", children indented two spaces; "#" starts a comment line.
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
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                string name = content, entries = "";
                int colon = content.IndexOf(": ", StringComparison.Ordinal);
                if (colon >= 0) { name = content.Substring(0, colon); entries = content.Substring(colon + 2); }

                var go = new GameObject(name.Trim(), true);
                if (depth == 0) roots.Add(go);
                else go.m_Transform.Link(stack[depth - 1], -1);
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go.m_Transform);

                foreach (string entry in Split(entries, ','))
                {
                    string e = entry.Trim();
                    if (e.Length == 0) continue;
                    try { ApplyEntry(go, e, assigns, ln); }
                    catch (Exception ex) { Error(source, ln, "'" + e + "': " + ex.Message); }
                }
                foreach (Component c in go.m_Components.ToArray()) go.AddRequired(c.GetType(), false);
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

        // An entry: "inactive", "tag=T", "layer=N", "pos=(x,y,z)", or a component "Type" / "Type(field=value, ...)".
        static void ApplyEntry(GameObject go, string e, List<Assign> assigns, int ln)
        {
            int paren = e.IndexOf('(');
            int eq = e.IndexOf('=');
            if (e == "inactive") { go.m_ActiveSelf = false; return; }
            if (eq > 0 && (paren < 0 || eq < paren))
            {
                string key = e.Substring(0, eq).Trim(), val = e.Substring(eq + 1).Trim();
                switch (key)
                {
                    case "tag": go.tag = val; return;
                    case "layer": go.layer = int.Parse(val, CultureInfo.InvariantCulture); return;
                    case "pos": go.m_Transform.m_LocalPosition = ParseVector3(val); return;
                }
                throw new FormatException("unknown property " + key);
            }
            string typeName = (paren < 0 ? e : e.Substring(0, paren)).Trim();
            Type type = FindType(typeName);
            if (type == null) throw new FormatException("unknown component type " + typeName);
            Component comp = go.AddComponentInternal(type, false, false);
            if (paren < 0) return;
            string args = e.Substring(paren + 1, e.LastIndexOf(')') - paren - 1);
            foreach (string arg in Split(args, ','))
            {
                string a = arg.Trim();
                int k = a.IndexOf('=');
                if (k <= 0) throw new FormatException("expected field=value, got " + a);
                assigns.Add(new Assign { Target = comp, Member = a.Substring(0, k).Trim(), Raw = a.Substring(k + 1).Trim(), Line = ln });
            }
        }

        // Splits at sep outside parentheses and brackets.
        static List<string> Split(string s, char sep)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') depth--;
                else if (c == sep && depth == 0) { parts.Add(s.Substring(start, i - start)); start = i + 1; }
            }
            parts.Add(s.Substring(start));
            return parts;
        }

        // Component types by class name: the game's types win over stand-ins of the same name.
        static Type FindType(string name)
        {
            if (s_Types == null)
            {
                s_Types = new Dictionary<string, Type>();
                foreach (Assembly a in new[] { typeof(Component).Assembly, Assembly.Load(new AssemblyName("Game")) })
                    foreach (Type t in a.GetTypes())
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition) s_Types[t.Name] = t;
            }
            return s_Types.TryGetValue(name, out Type found) ? found : null;
        }

        /// <summary>
        /// Any field, public or private, and any property with a setter can be matched here.
        /// Unity's serializer fills only public or [SerializeField] fields and never goes through a
        /// property.
        /// </summary>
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
            // A property is set through its setter, so setter code runs while the view is built.
            // Unity's deserialization writes fields without running such code.
            if (m is FieldInfo f) f.SetValue(target, Convert(raw, f.FieldType, roots, view));
            else if (m is PropertyInfo p) p.SetValue(target, Convert(raw, p.PropertyType, roots, view));
            else throw new MissingMemberException("no field or settable property " + member);
        }

        static Vector3 ParseVector3(string raw)
        {
            List<string> n = Split(raw.Trim().TrimStart('(').TrimEnd(')'), ',');
            return new Vector3(Number(n[0]), Number(n[1]), Number(n[2]));
        }
        static float Number(string s) { return float.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture); }

        // A value: text, true/false, an enum name, a number, (x,y,z), [a; b] for an array, a path for an object or
        // component, or a name for another asset (one shared instance per name).
        static object Convert(string raw, Type type, List<GameObject> roots, bool view)
        {
            raw = raw.Trim();
            if (type == typeof(string)) return raw;
            if (type == typeof(bool)) return bool.Parse(raw);
            if (type.IsEnum) return Enum.Parse(type, raw);
            if (type.IsPrimitive) return System.Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector3)) return ParseVector3(raw);
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                List<string> items = Split(raw.Substring(1, raw.Length - 2), ';');
                Array arr = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(Convert(items[i], et, roots, view), i);
                return arr;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Resolve(raw, roots, view);
                if (go == null) throw new FormatException("no object at " + raw);
                if (type == typeof(GameObject)) return go;
                // The path names an object, so when it holds several components of the type, the
                // first one is taken. A Unity reference points at one given component.
                Component c = go.GetComponent(type);
                if (c == null) throw new FormatException(raw + " has no " + type.Name);
                return c;
            }
            return Resources.NamedAsset(type, raw);
        }

        // In a view "/" is the root and "/A/B" a path under it; in a scene list "/Root/A" starts with a root's name.
        static GameObject Resolve(string path, List<GameObject> roots, bool view)
        {
            string rest = path.Trim('/');
            if (view) return rest.Length == 0 ? roots[0] : roots[0].m_Transform.Find(rest)?.m_GameObject;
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
