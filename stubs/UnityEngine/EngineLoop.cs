// Stand-in for the Unity engine (UnityEngine): the frame loop that the host program steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        private static readonly List<Action> posted = new List<Action>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // Set by Application.Quit: the host loop ends.
        public static bool quitRequested;

        // The scene's root objects, for the host.
        public static GameObject[] Roots
        {
            get { return roots.ToArray(); }
        }

        // A new scene object from one prefab-format line, "<name> <Component>(<member>=<value>) ...",
        // as the editor would place a script.
        public static GameObject Place(string line)
        {
            string[] parts = line.Trim().Split(new char[] { ' ' }, 2);
            return Object.Instantiate(PrefabReader.Read(parts[0], new string[] { ". " + (parts.Length > 1 ? parts[1] : string.Empty) }));
        }

        // One frame: time, posted messages, Start, Update, coroutines, animators, pending destroys.
        public static void Step(float seconds)
        {
            Time.Advance(seconds);
            Action[] messages = posted.ToArray();
            posted.Clear();
            foreach (Action message in messages)
                message();

            List<Behaviour> live = new List<Behaviour>();
            foreach (GameObject root in roots.ToArray())
                CollectLive(root, live);
            foreach (Behaviour b in live)
            {
                if (!b.started && IsLive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in live)
                if (b is MonoBehaviour && b.started && IsLive(b))
                    b.FrameUpdate();
            StepCoroutines();
            foreach (Behaviour b in live)
                if (!(b is MonoBehaviour) && IsLive(b))
                    b.FrameUpdate();
            ProcessDestroys();
        }

        // Runs the action at the start of the next frame, as a message from outside the engine would.
        public static void Post(Action action)
        {
            posted.Add(action);
        }

        private static bool IsLive(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void CollectLive(GameObject go, List<Behaviour> live)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component c in go.components)
                if (c is Behaviour)
                    live.Add((Behaviour)c);
            foreach (Transform child in go.transform.children.ToArray())
                CollectLive(child.gameObject, live);
        }

        // Calls a Unity message (Awake, Start, Update, ...) by name, private ones too.
        internal static void Send(Component target, string message)
        {
            Type type = target.GetType();
            string key = type.AssemblyQualifiedName + ":" + message;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            // The return value is dropped, so an IEnumerator Start runs none of its body here,
            // whereas Unity starts such a Start as a coroutine.
            if (method != null)
                method.Invoke(target, null);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour && ((Behaviour)c).enabled && !c.destroyed)
                Send(c, "OnEnable");
        }

        // Awakes and enables what has just become active, disables what has just become inactive.
        internal static void HierarchyChanged(GameObject go)
        {
            bool now = go.activeInHierarchy;
            if (now != go.wasActive)
            {
                go.wasActive = now;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed)
                        continue;
                    if (now)
                        Wake(c);
                    else if (c is Behaviour && ((Behaviour)c).enabled)
                        Send(c, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                HierarchyChanged(child.gameObject);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null)
                return;
            pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.exactTime + delay));
        }

        private static void ProcessDestroys()
        {
            List<KeyValuePair<Object, double>> due = pendingDestroys.FindAll(p => p.Value <= Time.exactTime);
            pendingDestroys.RemoveAll(p => p.Value <= Time.exactTime);
            foreach (KeyValuePair<Object, double> pair in due)
            {
                if (pair.Key.destroyed)
                    continue;
                if (pair.Key is GameObject)
                    DestroyObject((GameObject)pair.Key, true);
                else
                    DestroyComponent((Component)pair.Key);
            }
        }

        private static void DestroyObject(GameObject go, bool detach)
        {
            foreach (Transform child in go.transform.children.ToArray())
                DestroyObject(child.gameObject, false);
            foreach (Component c in go.components.ToArray())
                DestroyComponent(c);
            if (detach)
            {
                Transform parent = go.transform.parent;
                if (parent != null)
                    parent.children.Remove(go.transform);
            }
            roots.Remove(go);
            go.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            GameObject go = c.gameObject;
            if (go.wasActive && c is Behaviour && ((Behaviour)c).enabled)
                Send(c, "OnDisable");
            if (c.awoken && !(c is Transform))
                Send(c, "OnDestroy");
            c.destroyed = true;
            if (!(c is Transform))
                go.components.Remove(c);
            StopCoroutines(c);
        }

        internal static void DestroyScene()
        {
            foreach (GameObject root in roots.ToArray())
                if (!root.keep)
                    Destroy(root, 0f);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in coroutines.FindAll(c => c.owner == (object)owner))
                co.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        private static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (co.frame == Time.frameCount || Time.exactTime < co.waitUntil || (co.waitFor != null && !co.waitFor.done))
                    continue;
                Resume(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static void Resume(Coroutine co)
        {
            co.frame = Time.frameCount;
            co.waitFor = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                if (!top.MoveNext())
                {
                    co.stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator)
                {
                    co.stack.Push((IEnumerator)yielded);
                    continue;
                }
                if (yielded is WaitForSeconds)
                    co.waitUntil = Time.exactTime + ((WaitForSeconds)yielded).seconds;
                else if (yielded is Coroutine)
                    co.waitFor = (Coroutine)yielded;
                // Null and any yielded value not handled above wait one frame here; Unity treats
                // some of them differently, for example resuming WaitForEndOfFrame at the end of
                // the same frame.
                return;
            }
            co.done = true;
        }
    }
}
