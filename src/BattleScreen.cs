/*
 * A screen half for battles that turns its UI camera on and off together with itself and spawns
 * infliction markers from a prefab. Each marker is a new scene object aimed at one target and one
 * charge infliction.
 */
using Cinemachine;
using FMODUnity;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class BattleScreen : ScreenHalf
{
    [SerializeField]
    [FormerlySerializedAs("inflictionMarkerPrefab")]
    private GameObject _inflictionMarkerPrefab;

    public CinemachineBlendListCamera cameraBlendList;
    public Camera uiCamera;

    protected override void OnEnable()
    {
        base.OnEnable();
        uiCamera.enabled = true;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        uiCamera.enabled = false;
    }

    public void CreateInflictionMarker(InflictionSequence inflictionSequence)
    {
        // The prefab needs an InflictionMarker component; without it GetComponent yields null and
        // the assignments below fail.
        var inflictionMarker = Instantiate(_inflictionMarkerPrefab).GetComponent<InflictionMarker>();
        inflictionMarker.Target = inflictionSequence.Target();
        // If the sequence's infliction is not an InflictionCharge, the as cast gives null and the
        // marker gets no infliction.
        inflictionMarker.Infliction = inflictionSequence.infliction as InflictionCharge;
    }

    public void CreateInflictionMarker(InflictionCharge infliction, IInflictable target)
    {
        var inflictionMarker = Instantiate(_inflictionMarkerPrefab).GetComponent<InflictionMarker>();
        inflictionMarker.Target = target;
        inflictionMarker.Infliction = infliction;
    }
}
