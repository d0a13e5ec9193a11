/*
 * Plays a single pulse along a wire each time the wire becomes fully wired. A change in the wire's
 * jacks stops any pulse in progress and starts a coroutine that sets the pulse colour, width,
 * intensity and vertex offset on the sibling WireUIMaterial. The coroutine then moves the pulse
 * position from 0 toward 1 over the spline length divided by the speed. At the end it parks the
 * position at 1 and resets intensity and offset to 0.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Renders a pulse on the wire's ui material.
/// </summary>
public class WireUIPulse : MonoBehaviour, ISubordinateUI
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

    [Header("Pulse")]
    [SerializeField][Min(0)]
    private float _speed = 15f;
    [SerializeField][Min(0)]
    private float _width = 0.05f;
    [SerializeField][Min(0)]
    private float _intensity = 1f;
    [SerializeField][Min(0)]
    private float _vertexOffset = 0;

    #endregion design

    #endregion properties

    [SerializeField]
    private BasicVisual _superordinateRepresentation;
    [SerializeField]
    private WireUISpline _wireUISpline;
    [SerializeField]
    private WireUIMaterial _wireUIMaterial;

    #region MonoBehaviour
    private void OnEnable()
    {
        Wire.wiredJacksChanged.AddListener(OnWiredJacksChanged);
    }
    
    private void OnDisable()
    {
        Wire.wiredJacksChanged.RemoveListener(OnWiredJacksChanged);
    }
    #endregion MonoBehaviour

    private void OnWiredJacksChanged()
    {
        if(Wire.IsFullyWired())
        {
            // Stopping first restarts the pulse from the beginning instead of leaving two
            // coroutines writing the same properties.
            StopAllCoroutines();

            WireMaterialConfig materialConfig = _wireUIMaterial.GetMaterialConfig(Wire.GetCurrentColor());

            StartCoroutine(PulseRoutine(materialConfig.BrightEmission));
        }
    }

    private IEnumerator PulseRoutine(Color color)
    {
        _wireUIMaterial.MaterialPulseColor = color;
        _wireUIMaterial.MaterialPulseWidth = _width;
        _wireUIMaterial.MaterialPulseIntensity = _intensity;
        _wireUIMaterial.MaterialPulseVertexOffset = _vertexOffset;

        float timer = 0;
        // For example, a spline 3 units long at the default speed of 15 takes 0.2 seconds. A
        // zero-length spline gives a duration of 0, so the loop is skipped and the end state is
        // applied at once.
        float duration = _wireUISpline.Spline.GetLength() / _speed;

        while(timer < duration)
        {
            float position = timer / duration;
            
            _wireUIMaterial.MaterialPulsePosition = position;

            // The position is written before the timer advances, so the first frame shows 0 and
            // the loop can exit before reaching 1; the lines after the loop cover that.
            timer += Time.deltaTime;

            yield return null;
        }

        _wireUIMaterial.MaterialPulsePosition = 1;
        _wireUIMaterial.MaterialPulseIntensity = 0;
        _wireUIMaterial.MaterialPulseVertexOffset = 0;
    }

}
