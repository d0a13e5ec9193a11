/*
 * Asset holding jack color settings: the JackColor it applies to, a color-blind flag, and default,
 * bright and muted colors, each defaulting to opaque white.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "JackColorConfiguration", menuName = "BrataVia/Jacks/Jack Color Configuration")]
public class JackColorConfiguration : ScriptableObject
{
    /// <summary>
    /// The field: target serializes the auto-property's backing field, so the inspector can edit a
    /// value that code can only read.
    /// </summary>
    [field: SerializeField] public JackColor Color { get; private set; }
    [field: SerializeField] public bool ColorBlindMode { get; private set; }

    [Header("Default")]
    [SerializeField] public Color DefaultColor = new Color(1f, 1f, 1f, 1.0f);

    [Header("Bright")]
    [SerializeField] public Color BrightColor = new Color(1f, 1f, 1f, 1.0f);

    [Header("Muted")]
    [SerializeField] public Color MutedColor = new Color(1f, 1f, 1f, 1.0f);
}
