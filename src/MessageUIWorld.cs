/*
 * Start parents the object to AttachedTo when it is set, resets its local transform and starts the
 * lifetime timer. Every fixed step it moves up locally at _speed times SpeedModifier units per
 * second, and timed messages destroy themselves when their lifetime ends.
 */
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Is an UI (CanvasRenderMode world) of a Message.
/// This UI moves up to emphasize a zooming in view.
/// </summary>
public class MessageUIWorld : MessageUI
{
    [FormerlySerializedAs("speed")]
    [SerializeField]
    private float _speed;
    [SerializeField]
    private float _remainingLifeTime;

    public Transform AttachedTo;
    public float SpeedModifier = 1;

    // Methods
    public override void Start()
    {
        base.Start();
        SetToObject();
        _remainingLifeTime = Message.TotalLifeTime;
    }

    private void SetToObject()
    {
        // Without AttachedTo, the object stays under its current parent, but its local transform
        // is still reset.
        if (AttachedTo)
        {
            transform.SetParent(AttachedTo);
        }

        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public void FixedUpdate()
    {
        UpdatePosition();
        if (Message.IsTimed)
        {
            UpdateTimer();
        }
    }

    private void UpdatePosition()
    {
        // For example, with _speed 2, a modifier of 1 and a step of 0.02, y rises by 0.04 per
        // step. z also grows by 0.0001 every step.
        transform.localPosition = new Vector3(transform.localPosition.x,
            transform.localPosition.y + _speed * SpeedModifier * Time.deltaTime,
            transform.localPosition.z + 0.0001f);
    }

    protected void UpdateTimer()
    {
        _remainingLifeTime -= Time.deltaTime;

        if (_remainingLifeTime <= 0)
        {
            Destroy(gameObject);
        }
    }
}
