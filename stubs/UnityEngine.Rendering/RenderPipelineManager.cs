// Stand-in for UnityEngine.Rendering: nothing is drawn, but the end of each frame announces its render passes over the enabled cameras.
using System;
using System.Linq;

namespace UnityEngine.Rendering
{
    public struct ScriptableRenderContext
    {
    }

    public static class RenderPipelineManager
    {
        public static event Action<ScriptableRenderContext, Camera[]> beginFrameRendering;
        public static event Action<ScriptableRenderContext, Camera> beginCameraRendering;
        public static event Action<ScriptableRenderContext, Camera[]> endFrameRendering;

        static RenderPipelineManager()
        {
            EngineLoop.EndOfFrame += Render;
        }

        private static void Render()
        {
            // Cameras come in FindObjectsOfType order here; Unity's scriptable pipelines sort them
            // by depth.
            Camera[] cameras = Object.FindObjectsOfType<Camera>().Where(x => x.isActiveAndEnabled).ToArray();
            var context = new ScriptableRenderContext();
            beginFrameRendering?.Invoke(context, cameras);
            foreach (Camera camera in cameras)
            {
                beginCameraRendering?.Invoke(context, camera);
            }
            endFrameRendering?.Invoke(context, cameras);
        }
    }
}
