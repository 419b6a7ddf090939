// Stand-in for UnityEngine.Resources (Unity engine): a text asset is read from <AppContext.BaseDirectory>/Resources/
// <path>.txt|.json|.bytes; any other path gives a prefab: a blank placeholder GameObject named after the path's last
// part (or what EngineHost.RegisterPrefab builds for it). The same object is returned for the same path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes" };

        public static Object Load(string path)
        {
            Object found;
            if (loaded.TryGetValue(path, out found) && found) return found;
            string shortName = path.Substring(path.LastIndexOf('/') + 1);
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string ext in textExtensions)
            {
                string file = Path.Combine(root, path + ext);
                if (!File.Exists(file)) continue;
                found = new TextAsset(shortName, File.ReadAllBytes(file), ext == ".bytes" ? null : File.ReadAllText(file));
                loaded[path] = found;
                return found;
            }
            var prefab = new GameObject(shortName);
            prefab.isAsset = true;
            Action<GameObject> build;
            if (EngineHost.prefabs.TryGetValue(path, out build))
            {
                EngineHost.BeginBuild();
                try
                {
                    build(prefab);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
                finally
                {
                    EngineHost.EndBuild();
                }
            }
            loaded[path] = prefab;
            return prefab;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }
    }
}
