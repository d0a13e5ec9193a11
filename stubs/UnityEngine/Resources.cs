// Stand-in for UnityEngine (engine core): loads text assets from the Resources folder beside the assembly, and engine assets (prefabs, configurations) that whoever plays the designer's part holds under a Resources path with Add; a path that holds nothing gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The Resources folder; the stand-in's own setting, beside the assembly unless the host points it elsewhere.</summary>
        public static string RootFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        private static readonly List<KeyValuePair<string, Object>> _held = new List<KeyValuePair<string, Object>>();

        /// <summary>The stand-in's own entry: holds an object built in code under a Resources path (folder and name), as the designer's asset would be; a game object becomes a prefab asset (AsPrefab).</summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject gameObject)
            {
                gameObject.AsPrefab();
            }
            _held.Add(new KeyValuePair<string, Object>(path.Trim('/'), asset));
        }

        /// <summary>The stand-in's own entry: lets go of every object held with Add.</summary>
        public static void Clear()
        {
            _held.Clear();
        }

        /// <summary>The held object, or the component of the asked type on a held game object.</summary>
        private static Object Held(Object asset, Type type)
        {
            if (asset == null || type.IsInstanceOfType(asset))
            {
                return asset;
            }
            return asset is GameObject gameObject && typeof(Component).IsAssignableFrom(type) ? gameObject.GetComponent(type) : null;
        }

        private static IEnumerable<Object> HeldIn(string folder, Type type)
        {
            folder = (folder ?? "").Trim('/');
            return _held.Where(h => folder == "" || h.Key.StartsWith(folder + "/", StringComparison.Ordinal)).Select(h => Held(h.Value, type)).Where(o => o != null);
        }

        private static TextAsset Read(string file)
        {
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file), Bytes = File.ReadAllBytes(file) };
        }

        private static IEnumerable<string> Files(string path)
        {
            string folder = Path.Combine(RootFolder, path ?? "");
            return Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal) : Enumerable.Empty<string>();
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object held = _held.Where(h => h.Key == path.Trim('/')).Select(h => Held(h.Value, systemTypeInstance)).FirstOrDefault(o => o != null);
            if (held != null || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return held;
            }
            string full = Path.Combine(RootFolder, path);
            string directory = Path.GetDirectoryName(full);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            string file = Directory.GetFiles(directory).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            return file == null ? null : Read(file);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll<Object>(path);
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            IEnumerable<Object> text = systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) ? Files(path).Select(Read) : Enumerable.Empty<Object>();
            return text.Concat(HeldIn(path, systemTypeInstance)).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }
    }

    public class TextAsset : Object
    {
        private readonly string _text;
        internal byte[] Bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }

        public byte[] bytes
        {
            get { return Bytes ?? System.Text.Encoding.UTF8.GetBytes(_text); }
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
