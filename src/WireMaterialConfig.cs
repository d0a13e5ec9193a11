/*
 * An editor-created asset that holds the colour palette a wire uses for one JackColor, together
 * with a colour-blind mode flag. Colours are grouped into default, bright, muted, semi-transparent
 * and transparent states, and every colour starts as opaque white.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WireMaterialConfig", menuName = "BrataVia/Wires/Material Config")]
public class WireMaterialConfig : ScriptableObject
{
   [field: SerializeField] public JackColor Color { get; private set; }
   [field: SerializeField] public bool ColorBlindMode { get; private set; }
   
   [Header("Default")]
   [SerializeField] public Color DefaultColor = new Color(1f, 1f, 1f, 1f);

   [Header("Bright")]
   [SerializeField] public Color BrightColor = new Color(1f, 1f, 1f, 1f);
   /// <summary>
   /// ColorUsage(false, true) hides alpha and allows HDR values above 1 in the inspector, so
   /// emission can be brighter than a normal colour.
   /// </summary>
   [SerializeField, ColorUsage(false, true)] public Color BrightEmission = new Color(1f, 1f, 1f, 1f);

   [Header("Muted")]
   [SerializeField] public Color MutedColor = new Color(1f, 1f, 1f, 1f);
   
   [Header("Semi Transparent")]
   [SerializeField] public Color SemiTransparentColor = new Color(1f, 1f, 1f, 1f);
   [SerializeField, ColorUsage(false, true)] public Color SemiTransparentEmission = new Color(1f, 1f, 1f, 1f);
   
   [Header("Transparent")]
   [SerializeField] public Color TransparentColor = new Color(1f, 1f, 1f, 1f);
   [SerializeField, ColorUsage(false, true)] public Color TransparentEmission = new Color(1f, 1f, 1f, 1f);
}
