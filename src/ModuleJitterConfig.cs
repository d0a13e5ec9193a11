/*
 * Asset holding position and rotation jitter strengths and a jitter loop duration for modules.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ModuleJitterConfig", menuName = "BrataVia/Modules/Module Jitter Config")]
public class ModuleJitterConfig : ScriptableObject
{
    public float JitterPositionStrength = 0.02f;
    public float JitterRotationStrength = 2.0f;
    public float JitterLoopDuration = 0.04f;
}
