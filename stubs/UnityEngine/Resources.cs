// Stand-in for UnityEngine (engine core): loads text assets from the Resources folder beside the assembly; engine assets (prefabs, sprites, clips) are not written, so loading one gives null.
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
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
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
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                return new T[0];
            }
            return Files(path).Select(f => Read(f) as T).ToArray();
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll<Object>(path);
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            return systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) ? LoadAll<Object>(path) : new Object[0];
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
