// Stand-in for UnityEngine (engine core): a scene object holding a Transform and components, with activation and component search; one built in code can be made a prefab asset.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();

        internal readonly List<Component> ComponentList = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal string sceneName;
        private bool _activeSelf = true;
        private bool _inScene;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            AddRaw(rect ? new RectTransform() : new Transform());
            sceneName = SceneManagement.SceneManager.ActiveSceneName;
            _inScene = true;
            All.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        private GameObject(bool detached)
        {
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not defined in the project's
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and reports an error for other
        /// values.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            if (wasActive != activeInHierarchy && _inScene)
            {
                PropagateActivation(activeInHierarchy);
            }
        }

        internal void PropagateActivation(bool nowActive)
        {
            foreach (Component component in ComponentList.ToList())
            {
                if (component is Behaviour behaviour)
                {
                    behaviour.OnHierarchyActiveChanged(nowActive);
                }
            }
            foreach (Transform child in transform.Children.ToList())
            {
                if (child.gameObject._activeSelf)
                {
                    child.gameObject.PropagateActivation(nowActive);
                }
            }
        }

        // ---- components ----

        private void AddRaw(Component component)
        {
            component.gameObject = this;
            if (component is Transform t)
            {
                transform = t;
            }
            ComponentList.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform))
                {
                    var rect = new RectTransform();
                    rect.CopyFrom(transform);
                    rect.TakePlaceOf(transform);
                    ComponentList[ComponentList.IndexOf(transform)] = rect;
                    rect.gameObject = this;
                    transform = rect;
                    return rect;
                }
                return transform;
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            FieldSerialization.InitializeNulls(component);
            AddRaw(component);
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null && !needed.IsAbstract)
                    {
                        AddComponent(needed);
                    }
                }
            }
            if (_inScene && component is Behaviour behaviour)
            {
                behaviour.OnAttached();
            }
            return component;
        }

        public Component GetComponent(Type type)
        {
            return ComponentList.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T GetComponent<T>()
        {
            return ComponentList.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return ComponentList.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (Transform child in transform.Children.ToList())
            {
                foreach (GameObject descendant in child.gameObject.SelfAndDescendants(includeInactive))
                {
                    yield return descendant;
                }
            }
        }

        internal IEnumerable<GameObject> SelfAndAncestors()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                yield return t.gameObject;
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            return SelfAndAncestors().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in ComponentList.ToList())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Lifecycle.Call(behaviour, methodName, value);
                }
            }
        }

        // ---- cloning and scene membership ----

        internal static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(true);
            clone.name = source.name;
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone._activeSelf = source._activeSelf;
            clone.sceneName = SceneManagement.SceneManager.ActiveSceneName;
            map[source] = clone;
            foreach (Component component in source.ComponentList)
            {
                Component copy = component is Transform sourceTransform
                    ? (Component)(sourceTransform is RectTransform ? new RectTransform() : new Transform())
                    : (Component)Activator.CreateInstance(component.GetType(), true);
                if (copy is Transform copyTransform)
                {
                    copyTransform.CopyFrom((Transform)component);
                }
                if (copy is Behaviour copyBehaviour)
                {
                    copyBehaviour.CopyEnabled((Behaviour)component);
                }
                clone.AddRaw(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform.Children)
            {
                GameObject childClone = CloneHierarchy(child.gameObject, map);
                childClone.transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        internal void AttachToScene()
        {
            var all = SelfAndDescendants(true).ToList();
            foreach (GameObject gameObject in all)
            {
                gameObject._inScene = true;
                All.Add(gameObject);
            }
            foreach (GameObject gameObject in all)
            {
                foreach (Behaviour behaviour in gameObject.ComponentList.OfType<Behaviour>().ToList())
                {
                    behaviour.OnAttached();
                }
            }
        }

        /// <summary>
        /// The stand-in's own entry for whoever plays the designer's part: takes this object, built
        /// inactive in code, out of the scene with its children and makes it active, as a prefab asset
        /// is: it never wakes, searches do not find it, and Instantiate gives live copies.
        /// </summary>
        public GameObject AsPrefab()
        {
            foreach (GameObject gameObject in SelfAndDescendants(true).ToList())
            {
                gameObject._inScene = false;
                All.Remove(gameObject);
            }
            _activeSelf = true;
            return this;
        }

        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Transform child in transform.Children.ToList())
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component component in ComponentList.ToList())
            {
                component.DestroyNow();
            }
            transform.SetParent(null, false);
            // The object's members stay usable after this; Unity throws MissingReferenceException
            // when members of a destroyed GameObject are used.
            destroyed = true;
            All.Remove(this);
        }
    }
}
