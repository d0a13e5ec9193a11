// Stand-in for UnityEngine: the UI canvas, which draws nothing and keeps its camera.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private Camera _worldCamera;

        public Camera worldCamera
        {
            get => _worldCamera;
            set => _worldCamera = value;
        }
    }
}
