/*
 * Builds and extrudes a wire's tube mesh from a three-knot Bezier spline. Awake creates the mesh
 * and spline. Each LateUpdate, while the wire exists and this visual is shown, WireSplineData
 * advances the start, centre and end positions using the smoothing settings. Only when it reports
 * a change are the knots rewritten, the mesh re-extruded and SplineUpdated raised; WireUIMaterial
 * listens for this to set its spline length. Focus changes reset the centre position, wired-jack
 * changes trigger a visibility refresh, and Show and Hide toggle the renderer.
 */
using System;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Splines;

/// <summary>
/// Handles updates to the UI wires splines.
/// </summary>
[RequireComponent(typeof(Renderer))]
[RequireComponent(typeof(MeshFilter))]
public class WireUISpline : BasicVisual, ISubordinateUI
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

    [SerializeField][Min(0)]
    private float _heightToLengthRatio = 0.5f;
    [SerializeField][Min(0)]
    private float _weight = 0.25f;

    [Header("Animation")]
    [SerializeField][Min(0)]
    private float _smoothTime = 0.05f;
    [SerializeField][Min(0)]
    private float _centerForce = 0f;

    #endregion design

    #region uninspectable

    public Spline Spline
    {
        get; private set;
    }

    public WireSplineData SplineData
    {
        get; private set;
    }

    #endregion uninspectable

    #endregion properties

    #region events

    public event System.Action SplineUpdated;

    #endregion events

    [SerializeField]
    private BasicVisual _superordinateRepresentation;

    private Renderer _renderer;
    private Mesh _mesh;

    #region MonoBehaviour

    public override void Awake()
    {
        base.Awake();

        _renderer = GetComponent<Renderer>();
        _mesh = new Mesh();

        GetComponent<MeshFilter>().mesh = _mesh;

        Spline = new Spline();

        // Exactly three knots are created here because UpdateSpline later overwrites indices 0, 1
        // and 2 without adding any.
        Spline.Add(new BezierKnot(), TangentMode.Continuous);
        Spline.Add(new BezierKnot(), TangentMode.Continuous);
        Spline.Add(new BezierKnot(), TangentMode.Continuous);

        SplineData = new WireSplineData();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if(ModularScreen.instance != null)
        {
            // The subscription is skipped when no modular screen exists, and OnDisable makes the
            // same check before unsubscribing.
            ModularScreen.instance.focusConfig.FocusChanged += SplineData.ResetCenterPosition;
        }

        Wire.wiredJacksChanged.AddListener(RefreshVisibility);
    }

    private void LateUpdate()
    {
        UpdateSpline();
    }

    protected override void OnDisable()
    {
        if(ModularScreen.instance != null)
        {
            ModularScreen.instance.focusConfig.FocusChanged -= SplineData.ResetCenterPosition;
        }

        Wire.wiredJacksChanged.RemoveListener(RefreshVisibility);

        base.OnDisable();
    }

    public override void Show()
    {
        base.Show();

        _renderer.enabled = true;
    }

    public override void Hide()
    {
        base.Hide();

        _renderer.enabled = false;
    }

    #endregion MonoBehaviour

    private void UpdateSpline()
    {
        if(Wire != null && IsVisible())
        {
            SplineData.UpdatePosition(Wire, _heightToLengthRatio, _weight, _centerForce, _smoothTime);

            if(SplineData.IsDirty)
            {
                Vector3 wireVector = SplineData.WireVector;

                Vector3 wireNormal      = wireVector.normalized;
                // The end tangents point along world forward, scaled by the wire length. For
                // example, a length of 4 with the default ratio of 0.5 gives tangents of length 2.
                Vector3 tangentDirection = _heightToLengthRatio * SplineData.WireLength * Vector3.forward;

                BezierKnot highest;
                {
                    highest.Position            = SplineData.StartPosition;
                    highest.Rotation            = Quaternion.Euler(180, 0, 0);
                    highest.TangentIn           = tangentDirection;
                    highest.TangentOut          = tangentDirection;
                }
                // The first two knots are set without notification and only the last SetKnot
                // reports a change, so the spline signals once per update.
                Spline.SetKnotNoNotify(0, highest, BezierTangent.Out);

                BezierKnot center;
                {
                    center.Position             = SplineData.CenterPosition;
                    center.Rotation             = Quaternion.identity;
                    // The centre tangents follow the wire direction at a quarter of its length on
                    // each side; for example, 1 unit for a 4-unit wire.
                    center.TangentIn            = (SplineData.WireLength * wireNormal) / 4;
                    center.TangentOut           = (SplineData.WireLength * wireNormal) / 4;
                }
                Spline.SetKnotNoNotify(1, center, BezierTangent.Out);

                BezierKnot lowest;
                {
                    lowest.Position             = SplineData.EndPosition;
                    lowest.Rotation             = Quaternion.identity;
                    lowest.TangentIn            = tangentDirection;
                    lowest.TangentOut           = tangentDirection;
                }
                Spline.SetKnot(2, lowest, BezierTangent.Out);

                // About 8 segments per unit of length, with a minimum of 8: a 0.5-unit wire gets 8
                // and a 3-unit wire gets 24.
                int steps = Mathf.Max(Mathf.RoundToInt(SplineData.WireLength * 8), 8);

                const float radius = 0.075f;
                const int shapeResolution = 8;

                // The tube has a radius of 0.075 and 8 sides per ring; the final false leaves its
                // ends uncapped.
                SplineMesh.Extrude(Spline, _mesh, radius, shapeResolution, steps, false);

                // Raised only on frames where the data was dirty, so listeners are not called when
                // nothing changed.
                SplineUpdated?.Invoke();
            }
        }
    }

}
