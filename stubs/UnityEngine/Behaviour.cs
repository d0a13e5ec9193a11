// Stand-in for UnityEngine (engine core): a component that can be enabled and disabled, driving its lifecycle messages.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool awoken;
        internal bool started;
        internal bool enabledCalled;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (awoken && gameObject != null && gameObject.activeInHierarchy && !destroyed)
                {
                    SetEnabledState(value);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && gameObject != null && gameObject.activeInHierarchy && !destroyed; }
        }

        internal void CopyEnabled(Behaviour other)
        {
            _enabled = other._enabled;
        }

        internal void OnAttached()
        {
            if (gameObject.activeInHierarchy)
            {
                OnHierarchyActiveChanged(true);
            }
        }

        internal void OnHierarchyActiveChanged(bool active)
        {
            if (destroyed)
            {
                return;
            }
            if (active && !awoken)
            {
                awoken = true;
                Lifecycle.Register(this);
                Lifecycle.Call(this, "Awake");
                if (destroyed || !gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (_enabled)
            {
                SetEnabledState(active);
            }
            if (!active && this is MonoBehaviour behaviour)
            {
                behaviour.StopAllCoroutines();
            }
        }

        private void SetEnabledState(bool value)
        {
            if (value == enabledCalled)
            {
                return;
            }
            enabledCalled = value;
            Lifecycle.Call(this, value ? "OnEnable" : "OnDisable");
        }

        internal override void BeforeDestroy()
        {
            if (enabledCalled)
            {
                enabledCalled = false;
                Lifecycle.Call(this, "OnDisable");
            }
            if (this is MonoBehaviour behaviour)
            {
                behaviour.StopAllCoroutines();
                behaviour.CancelInvoke();
            }
            if (awoken)
            {
                Lifecycle.Call(this, "OnDestroy");
            }
            Lifecycle.Unregister(this);
        }
    }
}
