// Stand-in for UnityEngine (materials and shaders): a material keeps the property values it is given and draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<int, object> _properties = new Dictionary<int, object>();

        public void SetColor(int nameID, Color value)
        {
            _properties[nameID] = value;
        }

        public void SetFloat(int nameID, float value)
        {
            _properties[nameID] = value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            _properties[Shader.PropertyToID(name)] = value;
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();

        // Each distinct property name gets its own id for the process, as the engine does.
        public static int PropertyToID(string name)
        {
            lock (s_ids)
            {
                if (!s_ids.TryGetValue(name, out int id))
                {
                    id = s_ids.Count + 1;
                    s_ids[name] = id;
                }
                return id;
            }
        }
    }
}
