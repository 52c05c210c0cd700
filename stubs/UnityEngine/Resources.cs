// Stand-in for the Unity engine (UnityEngine): assets are files under <output folder>/Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // A GameObject from a .prefab file (outside the scene: instantiate it), a TextAsset from a
        // .json or .txt file, any other asset from any file; null when there is none.
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset))
                return (T)asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir, name + ".*"))
            {
                string ext = Path.GetExtension(file);
                if (typeof(T) == typeof(GameObject))
                    asset = ext == ".prefab" ? PrefabReader.Read(name, File.ReadAllLines(file)) : null;
                else if (typeof(T) == typeof(TextAsset))
                    asset = ext == ".json" || ext == ".txt" ? new TextAsset { text = File.ReadAllText(file) } : null;
                else
                    asset = (Object)Activator.CreateInstance(typeof(T), true);
                if (asset != null)
                {
                    asset.name = name;
                    loaded[key] = asset;
                    return (T)asset;
                }
            }
            return null;
        }

        public static object UnloadUnusedAssets()
        {
            return null;
        }
    }
}
