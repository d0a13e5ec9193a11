/*
 * Computes three control points for a wire's curve. Start and end come from the jacks the wire is
 * plugged into, or during wiring from the jack being wired to or the mouse. The centre sags, moves
 * along negative z and can be pushed away from the rack centre. After the first update snaps it
 * into place, the centre eases toward its target with SmoothDamp. IsDirty reports whether any
 * point changed in the last UpdatePosition. Unity compares Vector3 values approximately, so very
 * small moves do not count as changes.
 */
using UnityEngine;

public class WireSplineData
{
    private Vector3 _startPosition;
    private Vector3 _centerPosition;
    private Vector3 _endPosition;

    /// <summary>
    /// This is the target the centre is smoothed toward. _centerSmoothVelocity is the running
    /// velocity that SmoothDamp carries from one call to the next.
    /// </summary>
    private Vector3 _centerTargetPosition;
    private Vector3 _centerSmoothVelocity;
    /// <summary>
    /// This is false until the first UpdatePosition and again after ResetCenterPosition. While it
    /// is false, the centre jumps straight to its target.
    /// </summary>
    private bool _isInitialized;

    public Vector3 StartPosition
    {
        get =>_startPosition;

        private set
        { 
            if (_startPosition != value)
            {
                _startPosition = value;
                IsDirty = true;
            }
        }
    }

    /// <summary>
    /// The setter is public so tweens can shake or punch the centre. The next UpdatePosition then
    /// eases it back toward the target with SmoothDamp.
    /// </summary>
    public Vector3 CenterPosition
    {
        get => _centerPosition;
        
        set
        { 
            if (_centerPosition != value)
            {
                _centerPosition = value;
                IsDirty = true;
            }
        }
    }

    public Vector3 EndPosition
    {
        get =>_endPosition;

        private set
        { 
            if (_endPosition != value)
            {
                _endPosition = value;
                IsDirty = true;
            }
        }
    }

    public Vector3 WireVector { get; private set; }
    
    public float WireLength { get; private set; }

    public bool IsDirty { get; private set; }

    public void UpdatePosition(Wire wire, float heightToLengthRatio, float weight, float centerForce, float smoothTime)
    {
        // IsDirty is cleared first so that afterwards it reflects only the changes made by this
        // call.
        IsDirty = false;

        if (wire.IsFullyWired())
        {
            StartPosition = wire.OutputJack.JackUI.transform.position;
            EndPosition = wire.InputJack.JackUI.transform.position;
        }
        else
        {
            // With one jack connected, the start is that jack, whichever side it is on. With no
            // jack connected, StartPosition keeps its last value.
            if (wire.OutputJack && !wire.InputJack)
            {
                StartPosition = wire.OutputJack.JackUI.transform.position;
            }
            else if (wire.InputJack && !wire.OutputJack)
            {
                StartPosition = wire.InputJack.JackUI.transform.position;
            }

            if (ModularScreen.instance.wiringController.CurrentWiringOperation != null && 
                ModularScreen.instance.wiringController.CurrentWiringOperation.SecondJack != null)
            {
                EndPosition = ModularScreen.instance.wiringController.CurrentWiringOperation.SecondJack.JackUI.transform.position;
            }
            else
            {
                // The mouse screen position gets z = 1, so ScreenToWorldPoint returns a point one
                // unit in front of the camera. Its z is then flattened to 0.
                var pointerPosition = new Vector3(
                    UnityEngine.InputSystem.Mouse.current.position.x.ReadValue(),
                    UnityEngine.InputSystem.Mouse.current.position.y.ReadValue(),
                    1f);
                
                Vector3 end = ModularScreen.instance.screenCamera.ScreenToWorldPoint(pointerPosition);
                EndPosition = new Vector3(end.x, end.y, 0f);
            }
        }

        WireVector = EndPosition - StartPosition;
        WireLength = WireVector.magnitude;

        // Example: start (0,0,0), end (4,0,0), ratio 0.5 and weight 0.25. The midpoint is (2,0,0).
        // Moving back by 4*0.5 gives (2,0,-2), and moving down by 4*0.25 gives (2,-1,-2).
        _centerTargetPosition = Vector3.Lerp(StartPosition, EndPosition, 0.5f);
        _centerTargetPosition += Vector3.back * WireLength * heightToLengthRatio;
        _centerTargetPosition += Vector3.down * WireLength * weight; // moves the center upwards if the weight is negative
        
        // This adds WireLength * centerForce along the direction from the rack centre, and is
        // skipped when the force is zero or negative. If the target sits exactly on the rack
        // centre, normalized returns zero and nothing is added.
        if (centerForce > 0)
        {
            Vector3 rackCenter = wire.wiringConfig.moduleRack.rackUI.transform.position;
            Vector3 vectorFromRackCenter = (_centerTargetPosition - rackCenter).normalized;
            _centerTargetPosition += vectorFromRackCenter * WireLength * centerForce;
        }

        if (_isInitialized)
        {
            // Assigning through the property sets IsDirty while smoothing still moves the centre,
            // so a settling wire stays dirty even when its ends are still.
            CenterPosition = Vector3.SmoothDamp(CenterPosition, _centerTargetPosition, ref _centerSmoothVelocity, smoothTime);
        }
        else
        {
            CenterPosition = _centerTargetPosition;
            _isInitialized = true;
        }
    }

    /// <summary>
    /// The next UpdatePosition snaps the centre to its target instead of easing from the old
    /// position. The smoothing velocity is kept.
    /// </summary>
    public void ResetCenterPosition()
    {
        _isInitialized = false;
    }
}
