// Stand-in for UnityEngine (engine core): prefab assets, which the engine keeps outside the scene. The stand-in's own entry for whoever plays the designer's part.
namespace UnityEngine
{
    public static class PrefabAsset
    {
        /// <summary>
        /// Takes a game object built in code (built inactive, so that nothing on it woke) out of the
        /// scene as a prefab asset: active, yet never found, woken or updated; Instantiate makes live copies.
        /// </summary>
        public static GameObject Make(GameObject built)
        {
            built.DetachAsAsset();
            return built;
        }
    }
}
