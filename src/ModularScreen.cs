/*
 * Screen half for the modular view. It exposes the focus, wiring and reposition controllers and
 * the cameras to other code, and spawns infliction markers. instance falls back to
 * FindFirstObjectByType until Awake stores this.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.Events;

public class ModularScreen : ScreenHalf
{
    private static ModularScreen _instance;

    public UnityEvent ModularStateChanged = new UnityEvent();

    // References
    public ModularScreenFocusConfig focusConfig;
    public ModuleWiringController wiringController;
    public ModuleRepositionController repositionController;

    public CinemachineBlendListCamera cameraBlendList;
    public CinemachineVirtualCamera modularCamera;
    public ModularScreenInteractionTimer InteractionTimer;

    [SerializeField] private GameObject _inflictionMarkerPrefab;
    
    public static ModularScreen instance
    {
        get
        {
            if (_instance == null)
            {
                // Cached after the first lookup. The lookup returns null if the scene has no
                // ModularScreen.
                _instance = FindFirstObjectByType<ModularScreen>();
            }

            return _instance;
        }
    }

    public override void Awake()
    {
        base.Awake();
        _instance = this;
    }

    public void CreateInflictionMarker(InflictionSequence inflictionSequence)
    {
        // Inflictions that are not an InflictionCharge give the marker a null Infliction.
        CreateInflictionMarker(inflictionSequence.infliction as InflictionCharge, inflictionSequence.Target());
    }
    
    public void CreateInflictionMarker(InflictionCharge infliction, IInflictable target)
    {
        // Requires the prefab to carry InflictionMarker on its root object.
        InflictionMarker inflictionMarker = Instantiate(_inflictionMarkerPrefab).GetComponent<InflictionMarker>();
        inflictionMarker.Target = target;
        inflictionMarker.Infliction = infliction;
    }
}
