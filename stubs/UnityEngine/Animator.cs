// Stand-in for UnityEngine (animation): an Animator that plays nothing but keeps the parameters it is given, and the animation asset types.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Parameters in the order they were first set; a controller asset is engine data that is not
        // written, so the parameters an Animator knows are those the game has set on it.
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly List<string> _names = new List<string>();

        [field: SerializeField]
        public bool keepAnimatorStateOnDisable { get; set; }

        [field: SerializeField]
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimatorControllerParameter[] parameters
        {
            get { return _names.Select(x => new AnimatorControllerParameter { name = x }).ToArray(); }
        }

        public void SetBool(string name, bool value)
        {
            Set(name, value);
        }

        public bool GetBool(string name)
        {
            return _values.TryGetValue(name, out object value) && value is bool b && b;
        }

        public void SetInteger(string name, int value)
        {
            Set(name, value);
        }

        public void SetFloat(string name, float value)
        {
            Set(name, value);
        }

        // No state machine consumes a trigger here, so it stays set.
        public void SetTrigger(string name)
        {
            Set(name, true);
        }

        private void Set(string name, object value)
        {
            if (!_values.ContainsKey(name))
            {
                _names.Add(name);
            }
            _values[name] = value;
        }
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
    }

    public struct AnimatorStateInfo
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
    }

    // No animator state machine runs here, so its callbacks are never raised.
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
