// Stand-in for the Unity engine (UnityEngine): only what the game uses, run by EngineLoop.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool asset;
        internal bool keep;
        internal bool wasActive;
        private readonly Transform cachedTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            cachedTransform = new Transform();
            cachedTransform.owner = this;
            cachedTransform.awoken = true;
            components.Add(cachedTransform);
            if (!asset)
            {
                EngineLoop.roots.Add(this);
                wasActive = true;
            }
        }

        public Transform transform
        {
            get { return cachedTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeFlag || destroyed)
                    return false;
                Transform parent = cachedTransform.parent;
                return parent == null ? !asset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            activeFlag = value;
            EngineLoop.HierarchyChanged(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            if (wasActive)
                EngineLoop.Wake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeFlag)
                return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, includeInactive, found);
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed)
                    continue;
                MethodInfo method = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null)
                    continue;
                received = true;
                method.Invoke(c, method.GetParameters().Length == 0 ? null : new object[] { value });
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        /// <summary>
        /// Here a name with no slash matches only a root object, while Unity searches every active
        /// object in the scene for that name.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split(new char[] { '/' }, 2);
            foreach (GameObject root in EngineLoop.roots.ToArray())
            {
                if (root.name != parts[0] || !root.activeInHierarchy)
                    continue;
                if (parts.Length == 1)
                    return root;
                Transform found = root.transform.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy)
                    return found.gameObject;
            }
            return null;
        }

        // Deep copy for Object.Instantiate: names, active flags, child order and component members;
        // references into the copied hierarchy point at the copies.
        internal GameObject Clone()
        {
            // The copy keeps the source name, where Unity's Instantiate appends "(Clone)" to it.
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(this, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyMembers((Component)pair.Key, (Component)pair.Value, map);
            MarkScene(copy);
            EngineLoop.roots.Add(copy);
            EngineLoop.HierarchyChanged(copy);
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.activeFlag = source.activeFlag;
            Transform from = source.transform;
            copy.transform.localPosition = from.localPosition;
            copy.transform.localRotation = from.localRotation;
            copy.transform.localScale = from.localScale;
            map[source] = copy;
            map[from] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.owner = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in from.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyMembers(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour)
                ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            // Every instance field is copied here, private ones too unless they are marked
            // NonSerialized. Unity copies only public or SerializeField fields. Any reference that
            // is neither an Object nor a list stays shared with the source, where Unity makes a
            // deep copy of serializable class instances.
            for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized || typeof(Delegate).IsAssignableFrom(field.FieldType))
                        continue;
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : value;
            }
            IList list = value as IList;
            if (list == null || value is string)
                return value;
            IList copy = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                if (value is Array)
                    copy[i] = Remap(list[i], map);
                else
                    copy.Add(Remap(list[i], map));
            }
            return copy;
        }

        private static void MarkScene(GameObject go)
        {
            go.asset = false;
            foreach (Transform child in go.transform.children)
                MarkScene(child.gameObject);
        }
    }
}
