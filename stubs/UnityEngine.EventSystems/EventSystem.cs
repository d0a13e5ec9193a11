// Stand-in for UnityEngine.EventSystems: the event system keeps the current selection and tells the selected UI parts; there is no pointer over the UI.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private GameObject _selected;

        public static EventSystem current { get; private set; }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == _selected)
            {
                return;
            }
            GameObject previous = _selected;
            _selected = selected;
            if (previous != null)
            {
                foreach (UnityEngine.UI.Selectable selectable in previous.GetComponents<UnityEngine.UI.Selectable>())
                {
                    selectable.OnSelectionChanged(false);
                }
            }
            if (selected != null)
            {
                foreach (UnityEngine.UI.Selectable selectable in selected.GetComponents<UnityEngine.UI.Selectable>())
                {
                    selectable.OnSelectionChanged(true);
                }
            }
        }

        /// <summary>
        /// Always false in this stub; Unity reports whether the pointer is over an object that the
        /// event system's raycasters hit.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            return false;
        }
    }
}
