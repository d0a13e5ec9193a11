/*
 * Drives the colour and emission of a wire's rendered material from the wire's state, and exposes
 * write-only setters for the shader properties used for the pulse and the spline length. On enable
 * it refreshes the material once, then subscribes UpdateMaterial to each event that can change the
 * wire's look: selection, battle and turn changes, charge value, wired jacks, wiring operations,
 * modular state and colour-blind mode. OnDisable removes these subscriptions, checking first that
 * the wire and managers are still present. UpdateMaterial looks up the config for the wire's
 * current jack colour and applies bright, muted, default, semi-transparent or transparent values.
 * Spline updates from the sibling WireUISpline feed the spline length property.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// Handles updates to the UI wires material state.
/// </summary>
[RequireComponent(typeof(WireUISpline))]
[RequireComponent(typeof(Renderer))]
public class WireUIMaterial : MonoBehaviour, ISubordinateUI
{
    #region properties

    #region public (uninspectable)
    
    public IRepresentation SuperordinateRepresentation
    {
        get { return _superordinateRepresentation as IRepresentation; }
    }
    
    public IRepresentable RepresentedObject
    {
        get { return SuperordinateRepresentation.RepresentedObject; }
    }

    public Wire Wire
    {
        get { return RepresentedObject as Wire; }
    }

    #endregion public (uninspectable)

    #region design

    [SerializeField]
    private List<WireMaterialConfig> _materialConfigs = new List<WireMaterialConfig>();

    #endregion design

    #region uninspectable

    #region ui material

    /// <summary>
    /// Each setter writes directly to the material instance fetched in Awake.
    /// </summary>
    public Color MaterialColor
    {
        set => _wireMaterial.SetColor(s_colorShaderID, value);
    }

    public Color MaterialEmissionColor
    {
        set => _wireMaterial.SetColor(s_emissionColorShaderID, value);
    }

    public float MaterialEmissionTextureStrength
    {
        set => _wireMaterial.SetFloat(s_emissionTextureStrengthShaderID, value);
    }
    
    public float MaterialSplineLength
    {
        set => _wireMaterial.SetFloat(s_splineLengthShaderID, value);
    }

    public Color MaterialPulseColor
    {
        set => _wireMaterial.SetColor(s_pulseColorShaderID, value);
    }

    public float MaterialPulsePosition
    {
        set => _wireMaterial.SetFloat(s_pulsePositionShaderID, value);
    }

    public float MaterialPulseWidth
    {
        set => _wireMaterial.SetFloat(s_pulseWidthShaderID, value);
    }

    public float MaterialPulseIntensity
    {
        set => _wireMaterial.SetFloat(s_pulseIntensityShaderID, value);
    }
    
    public float MaterialPulseVertexOffset
    {
        set => _wireMaterial.SetFloat(s_pulseVertexOffsetShaderID, value);
    }

    /// <summary>
    /// Shader property IDs are computed once per type and reused, which avoids a string lookup on
    /// every set.
    /// </summary>
    private static readonly int s_colorShaderID = Shader.PropertyToID("_Color");
    private static readonly int s_emissionColorShaderID = Shader.PropertyToID("_EmissionColor");
    private static readonly int s_emissionTextureStrengthShaderID = Shader.PropertyToID("_EmissionTextureStrength");
    private static readonly int s_splineLengthShaderID = Shader.PropertyToID("_SplineLength");
    private static readonly int s_pulseColorShaderID = Shader.PropertyToID("_PulseColor");
    private static readonly int s_pulsePositionShaderID = Shader.PropertyToID("_PulsePosition");
    private static readonly int s_pulseWidthShaderID = Shader.PropertyToID("_PulseWidth");
    private static readonly int s_pulseIntensityShaderID = Shader.PropertyToID("_PulseIntensity");
    private static readonly int s_pulseVertexOffsetShaderID = Shader.PropertyToID("_PulseVertexOffset");

    #endregion ui material

    #endregion uninspectable

    #endregion properties

    [SerializeField]
    private BasicVisual _superordinateRepresentation;

    private WireUISpline _wireUISpline;
    private Material _wireMaterial;

    /// <summary>
    /// Get this wire's material config.
    /// </summary>
    public WireMaterialConfig GetMaterialConfig(JackColor jackColor)
    {
        // With colour-blind mode on, a config flagged for that mode is preferred. If there is none
        // for this colour, or the mode is off, the first config matching the colour is used.
        // Returns null when no config lists the colour.
        WireMaterialConfig materialConfig = null;

        if(BasicManager<AccessibilityManager>.instance.IsColorBlindModeEnabled)
        {
            materialConfig = _materialConfigs.Find(x => x.Color == jackColor && x.ColorBlindMode);
        }

        if(materialConfig == null)
        {
            materialConfig = _materialConfigs.Find(x => x.Color == jackColor);
        }

        return materialConfig;
    }

    #region MonoBehaviour

    private void Awake()
    {
        _wireUISpline = GetComponent<WireUISpline>();
        // Renderer.material gives this renderer its own material instance, so the property changes
        // below affect only this wire, not others sharing the asset.
        _wireMaterial = GetComponent<Renderer>().material;
    }

    private void OnEnable()
    {
        _wireUISpline.SplineUpdated += OnSplineUpdated;

        // Applied once right away so the material is correct before any of the events below fires.
        UpdateMaterial();
        RepresentedObject.RepresentationConfig.SelectionChanged.AddListener(UpdateMaterial);

        BasicManager<BattleManager>.instance.BattleChanged.AddListener(UpdateMaterial);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(UpdateMaterial);
        Wire.ChargeConfig.ChargeValueChanged += UpdateMaterial;
        Wire.wiredJacksChanged.AddListener(UpdateMaterial);

        ModularScreen.instance.wiringController.wiringOperationChanged.AddListener(UpdateMaterial);
        ModularScreen.instance.ModularStateChanged.AddListener(UpdateMaterial);

        BasicManager<AccessibilityManager>.instance.ColorBlindModeChanged += UpdateMaterial;
    }

    private void OnDisable()
    {
        _wireUISpline.SplineUpdated -= OnSplineUpdated;

        RepresentedObject.RepresentationConfig.SelectionChanged.RemoveListener(UpdateMaterial);

        // The remaining unsubscriptions are guarded because the wire, managers or screen may
        // already be gone during teardown.
        if(Wire != null)
        {
            Wire.ChargeConfig.ChargeValueChanged -= UpdateMaterial;
            Wire.wiredJacksChanged.RemoveListener(UpdateMaterial);
        }

        if(BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(UpdateMaterial);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(UpdateMaterial);
        }

        if(ModularScreen.instance != null)
        {
            ModularScreen.instance.wiringController.wiringOperationChanged.RemoveListener(UpdateMaterial);
            ModularScreen.instance.ModularStateChanged.RemoveListener(UpdateMaterial);
        }

        if(BasicManager<AccessibilityManager>.IsInstanceValid)
        {
            BasicManager<AccessibilityManager>.instance.ColorBlindModeChanged -= UpdateMaterial;
        }
    }
    #endregion MonoBehaviour

    private void UpdateMaterial()
    {
        // materialConfig is used below without a null check, so each jack colour a wire can report
        // has to have an entry in _materialConfigs.
        WireMaterialConfig materialConfig = GetMaterialConfig(Wire.GetCurrentColor());
        
        // Defaults are a clear colour, black emission and zero texture strength; only the charged,
        // fully wired case raises the texture strength, to 1.
        Color   color                   = Color.clear;
        Color   emission                = Color.black;
        float   textureStrength         = 0.0f;

        if(Wire.IsFullyWired())
        {
            // Precedence: charge beats muted, and muted beats default. The muted and default cases
            // keep black emission.
            if(Wire.ChargeConfig.CurrentChargeValue > 0)
            {
                color           = materialConfig.BrightColor;
                emission        = materialConfig.BrightEmission;
                textureStrength = 1f;
            }
            else if(Wire.IsMuted())
            {
                color           = materialConfig.MutedColor;

            }
            else
            {
                color           = materialConfig.DefaultColor;
            }
        }
        else if(Wire.HasPossibleJacksWhileWiring())
        {
            color           = materialConfig.SemiTransparentColor;
            emission        = materialConfig.SemiTransparentEmission;
        }
        else
        {
            color           = materialConfig.TransparentColor;
            emission        = materialConfig.TransparentEmission;
        }

        MaterialColor = color;
        MaterialEmissionColor                   = emission;
        MaterialEmissionTextureStrength         = textureStrength;
    }

    private void OnSplineUpdated()
    {
        // A zero length is ignored, leaving the last positive value in the material.
        if(_wireUISpline.Spline.GetLength() > 0)
        {
            MaterialSplineLength = _wireUISpline.Spline.GetLength();
        }
        
    }

}
