// Stand-in for Cinemachine: cameras and impulses move no view; the components keep what they are given.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour
    {
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
    }

    public class CinemachineBlendListCamera : MonoBehaviour
    {
    }

    public class CinemachineImpulseSource : MonoBehaviour
    {
        /// <summary>The velocity of the last impulse sent; no camera shakes.</summary>
        private Vector3 _lastImpulse;

        public void GenerateImpulse(float force)
        {
            _lastImpulse = new Vector3(0f, force, 0f);
        }

        public void GenerateImpulse(Vector3 velocity)
        {
            _lastImpulse = velocity;
        }
    }
}
