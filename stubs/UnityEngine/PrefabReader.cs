// Stand-in for the Unity engine (UnityEngine): reads the plain-text prefab files, one line a node:
// "<path> <Component>(<member>=<value>;...) ... [inactive]", "." being the root and "@path" a node.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    internal static class PrefabReader
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Read(string name, string[] lines)
        {
            GameObject root = new GameObject(name, true);
            List<Action> references = new List<Action>();
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                List<string> tokens = Tokenize(line);
                GameObject node = Node(root, tokens[0]);
                for (int i = 1; i < tokens.Count; i++)
                {
                    if (tokens[i] == "inactive")
                    {
                        node.activeFlag = false;
                        continue;
                    }
                    int open = tokens[i].IndexOf('(');
                    Component component = node.AddComponent(FindType(open < 0 ? tokens[i] : tokens[i].Substring(0, open)));
                    if (open < 0)
                        continue;
                    foreach (string assignment in tokens[i].Substring(open + 1, tokens[i].Length - open - 2).Split(';'))
                    {
                        int eq = assignment.IndexOf('=');
                        string member = assignment.Substring(0, eq).Trim();
                        string value = assignment.Substring(eq + 1);
                        if (value.StartsWith("@"))
                            references.Add(() => SetMember(component, member, value, root));
                        else
                            SetMember(component, member, value, root);
                    }
                }
            }
            foreach (Action resolve in references)
                resolve();
            return root;
        }

        private static List<string> Tokenize(string line)
        {
            List<string> tokens = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i <= line.Length; i++)
            {
                if (i < line.Length && line[i] == '(')
                    depth++;
                else if (i < line.Length && line[i] == ')')
                    depth--;
                else if (i == line.Length || (depth == 0 && char.IsWhiteSpace(line[i])))
                {
                    if (i > start)
                        tokens.Add(line.Substring(start, i - start));
                    start = i + 1;
                }
            }
            return tokens;
        }

        private static GameObject Node(GameObject root, string path)
        {
            if (path == ".")
                return root;
            Transform current = root.transform;
            foreach (string part in path.Split('/'))
            {
                Transform next = current.Find(part);
                if (next == null)
                {
                    next = new GameObject(part, true).transform;
                    next.parentTransform = current;
                    current.children.Add(next);
                }
                current = next;
            }
            return current.gameObject;
        }

        private static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found))
                return found;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.Name == name && typeof(Component).IsAssignableFrom(type))
                    {
                        types[name] = type;
                        return type;
                    }
                }
            }
            throw new ArgumentException("Prefab component type not found: " + name);
        }

        private static void SetMember(Component component, string member, string value, GameObject root)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo field = component.GetType().GetField(member, flags);
            PropertyInfo property = field == null ? component.GetType().GetProperty(member, flags) : null;
            Type type = field != null ? field.FieldType : property.PropertyType;
            object converted = Convert(type, value, root);
            if (field != null)
                field.SetValue(component, converted);
            else
                property.SetValue(component, converted);
        }

        private static object Convert(Type type, string value, GameObject root)
        {
            if (value.StartsWith("@"))
            {
                if (typeof(IList).IsAssignableFrom(type))
                {
                    Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    string[] paths = value.Split(',');
                    IList list = type.IsArray ? Array.CreateInstance(element, paths.Length) : (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < paths.Length; i++)
                    {
                        if (type.IsArray)
                            list[i] = Convert(element, paths[i], root);
                        else
                            list.Add(Convert(element, paths[i], root));
                    }
                    return list;
                }
                GameObject node = value == "@." ? root : root.transform.Find(value.Substring(1)).gameObject;
                return type == typeof(GameObject) ? (object)node : node.GetComponent(type);
            }
            if (type == typeof(string))
                return value;
            if (type.IsEnum)
                return Enum.Parse(type, value);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
