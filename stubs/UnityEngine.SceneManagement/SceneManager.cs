// Stand-in for UnityEngine.SceneManagement: keeps the list of loaded scenes by name; loading and unloading complete on the loop. A scene's content is engine data that is not written: a loaded scene holds copies of the prefabs that whoever plays the designer's part holds for it with AddContent, else nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public bool isLoaded
        {
            get { return name != null && SceneManager.Loaded.Contains(name); }
        }

        public bool IsValid()
        {
            return isLoaded;
        }

        public GameObject[] GetRootGameObjects()
        {
            string sceneName = name;
            return GameObject.All.Where(g => !g.destroyed && g.transform.parent == null && g.sceneName == sceneName).ToArray();
        }
    }

    public static class SceneManager
    {
        internal static readonly List<string> Loaded = new List<string> { "Main" };
        private static readonly List<(AsyncOperation operation, System.Action action)> _pending = new List<(AsyncOperation, System.Action)>();
        private static readonly List<(string scene, GameObject prefab)> _content = new List<(string, GameObject)>();

        /// <summary>The stand-in's own entry: holds a prefab as a root object of the named scene's content, as the designer's scene would hold it.</summary>
        public static void AddContent(string sceneName, GameObject prefab)
        {
            _content.Add((sceneName, prefab));
        }

        /// <summary>The stand-in's own entry: lets go of every scene content held with AddContent.</summary>
        public static void ClearContent()
        {
            _content.Clear();
        }

        internal static string ActiveSceneName { get; private set; } = "Main";

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Queue(() =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    foreach (GameObject root in GameObject.All.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToList())
                    {
                        Object.DestroyImmediate(root);
                    }
                    Loaded.Clear();
                    ActiveSceneName = sceneName;
                }
                if (!Loaded.Contains(sceneName))
                {
                    Loaded.Add(sceneName);
                }
                foreach (var content in _content.Where(c => c.scene == sceneName))
                {
                    GameObject root = Object.Instantiate(content.prefab);
                    root.name = content.prefab.name;
                    root.sceneName = sceneName;
                }
            });
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return Queue(() =>
            {
                foreach (GameObject root in GetSceneByName(sceneName).GetRootGameObjects())
                {
                    Object.DestroyImmediate(root);
                }
                Loaded.Remove(sceneName);
            });
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            return UnloadSceneAsync(scene.name);
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(Loaded.Contains(name) ? name : null);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(ActiveSceneName);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return false;
            }
            ActiveSceneName = scene.name;
            return true;
        }

        private static AsyncOperation Queue(System.Action action)
        {
            var operation = new AsyncOperation();
            _pending.Add((operation, action));
            return operation;
        }

        internal static void CompletePending()
        {
            foreach (var pending in _pending.ToList())
            {
                _pending.Remove(pending);
                pending.action();
                pending.operation.Complete();
            }
        }
    }
}
