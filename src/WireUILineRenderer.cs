/*
 * Draws a wire as a 12-point quadratic Bézier in a LineRenderer. The curve runs between the wire's
 * two jacks, or from the one connected jack to the jack being wired or the mouse pointer. The wire
 * is visible while at least one jack is connected, and Show and Hide switch the renderer on and
 * off. Points are recomputed every LateUpdate and also on focus, screen-layout and jack changes.
 * Those listeners are added in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class WireUILineRenderer : BasicVisual, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
    public LineRenderer lineRenderer;
    
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public Wire Wire => RepresentedObject as Wire;
    
    /// <summary>
    /// Returns the mouse screen position with z = 1, used as input to ScreenToWorldPoint.
    /// </summary>
    protected Vector3 PointerPosition()
    {
        return new Vector3(UnityEngine.InputSystem.Mouse.current.position.x.ReadValue(),
            UnityEngine.InputSystem.Mouse.current.position.y.ReadValue(), 1f);
    }

    #region StatusEffectObject Methods

    public override bool IsVisible()
    {
        return Wire.OutputJack || Wire.InputJack;
    }
    
    public override void Start()
    {
        base.Start();
        
        Wire.wiredJacksChanged.AddListener(RefreshVisibility);
        ModularScreen.instance.focusConfig.FocusChanged += SetPosition;
        BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(SetPosition);
        Wire.wiredJacksChanged.AddListener(SetPosition);
        
        SetPosition();
    }
    
    public override void Show()
    {
        base.Show();
        lineRenderer.enabled = true;
    }
    
    public override void Hide()
    {
        base.Hide();
        lineRenderer.enabled = false;
    }
    
    public void LateUpdate()
    {
        SetPosition();
    }

    #endregion

    protected void SetPosition()
    {
        // Returns early when the wire is missing or no jack is connected, leaving the previous
        // points in the renderer.
        if (Wire && IsVisible())
        {
            var point1 = Vector3.zero;
            var point2 = Vector3.zero;
            var middlePoint = Vector3.zero;
        
            if (Wire.IsFullyWired())
            {
                point1 = Wire.OutputJack.JackUI.transform.position;
                point2 = Wire.InputJack.JackUI.transform.position;
                // The control point is moved along negative z by half the jack distance, with a
                // minimum of 2. For example, jacks 10 apart give 5 units, and jacks 3 apart give
                // 2.
                middlePoint = Vector3.Lerp(point1, point2, 0.5f) - Vector3.forward * Mathf.Max(2f, Vector3.Distance(point1, point2) / 2f);
            }
            else
            {
                if (Wire.OutputJack && !Wire.InputJack)
                {
                    point1 = Wire.OutputJack.JackUI.transform.position;
                }
                else if (Wire.InputJack && !Wire.OutputJack)
                {
                    point1 = Wire.InputJack.JackUI.transform.position;
                }
                else
                {
                    return;
                }

                if (ModularScreen.instance.wiringController.CurrentWiringOperation != null && 
                    ModularScreen.instance.wiringController.CurrentWiringOperation.SecondJack != null)
                {
                    point2 = ModularScreen.instance.wiringController.CurrentWiringOperation.SecondJack.JackUI.transform.position;
                }
                else
                {
                    // While the wire is being dragged, the pointer is converted to world space and
                    // its z is fixed at -4.
                    point2 = new Vector3(
                        ModularScreen.instance.screenCamera.ScreenToWorldPoint(PointerPosition()).x,
                        ModularScreen.instance.screenCamera.ScreenToWorldPoint(PointerPosition()).y,
                        -4);
                }
                
                middlePoint = Vector3.Lerp(point1, point2, 0.5f) - Vector3.forward * Mathf.Max(2f, Vector3.Distance(point1, point2) / 2f);
            }


            lineRenderer.positionCount = 12;

            for (var i = 0; i < lineRenderer.positionCount; i++)
            {
                // ratio runs from 0 to 1 in 11 equal steps, so the first point is exactly point1
                // and the last is exactly point2.
                float ratio = i / (lineRenderer.positionCount - 1f);
                // Computes the quadratic Bézier (1-t)²P1 + 2(1-t)tM + t²P2. At t = 0.5 the curve
                // reaches halfway between the chord midpoint and middlePoint, not middlePoint
                // itself.
                lineRenderer.SetPosition(i, (1f - ratio) * (1f - ratio) * point1 + 2f  * (1f - ratio) * ratio * middlePoint + ratio * ratio * point2);
            }

            // Aims the renderer's transform at the camera position reflected through this object,
            // so it faces directly away from the camera.
            lineRenderer.transform.LookAt(2 * this.transform.position - ModularScreen.instance.screenCamera.transform.position);
        }
    }

    /// <summary>
    /// Chooses the start point with the same rules as SetPosition and returns zero when no jack is
    /// connected.
    /// </summary>
    public Vector3 GetPoint1()
    {
        if (Wire.IsFullyWired())
        {
            return Wire.OutputJack.JackUI.transform.position;
        }
        else if (Wire.OutputJack && !Wire.InputJack)
        {
            return Wire.OutputJack.JackUI.transform.position;
        }
        if (Wire.InputJack && !Wire.OutputJack)
        {
            return Wire.InputJack.JackUI.transform.position;
        }
        
        return Vector3.zero;
    }

    #region IDestroyable Methods

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        if (Wire != null)
        {
            Wire.wiredJacksChanged.RemoveListener(RefreshVisibility);
            Wire.wiredJacksChanged.RemoveListener(SetPosition);
        }
        
        // FocusChanged is always unsubscribed, while the screen-layout listener is removed only if
        // the screen manager is still valid.
        ModularScreen.instance.focusConfig.FocusChanged -= SetPosition;
        
        if (BasicManager<ScreenManager>.IsInstanceValid)
        {
            BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(SetPosition);
        }
    }

    #endregion
}
