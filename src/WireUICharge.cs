/*
 * Plays the visual response when a wire's charge value changes: a shake and a delayed punch of the
 * curve centre, a glowing pulse moved through the wire material, and a pooled charge object that
 * travels along the spline. One interpolation value from 0 to 1, taken from the clamped charge,
 * blends every min/max pair of tuning fields. The component listens to ChargeValueChanged while
 * enabled. Each new charge stops the running coroutines and returns live charge objects to the
 * pool before starting over.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Splines;

public class WireUICharge : MonoBehaviour, ISubordinateUI
{
   /// <summary>
   /// Larger charges are clamped to this value, and the interpolation reaches 1 here.
   /// </summary>
   private const int MaxChargeValue = 6;
   
   [SerializeField] private BasicVisual _superordinateRepresentation;
   [SerializeField] private WireUISpline _wireUISpline;
   [SerializeField] private WireUIMaterial _wireUIMaterial;

   [Header("Speed")]
   [SerializeField, Min(0f)] private float _speedMin = 20f;
   /// <summary>
   /// Min and max name the two ends of the interpolation, not an order. With the defaults, higher
   /// charges move slower (15 against 20 units per second).
   /// </summary>
   [SerializeField, Min(0f)] private float _speedMax = 15f;

   [Header("Separation")]
   [SerializeField, Min(0f)] private float _separationMin = 0.5f;
   [SerializeField, Min(0f)] private float _separationMax = 0.25f;

   [Header("Easing")]
   [SerializeField] private Ease _easeMin = Ease.Linear;
   [SerializeField] private Ease _easeMax = Ease.InOutCubic;
   
   [Header("Wire Pulse Width")]
   [SerializeField, Min(0f)] private float _widthMin = 0.5f;
   [SerializeField, Min(0f)] private float _widthMax = 2f;
   
   [Header("Wire Pulse Intensity")]
   [SerializeField, Min(0f)] private float _intensityMin = 0.25f;
   [SerializeField, Min(0f)] private float _intensityMax = 0.5f;
   
   [Header("Wire Pulse Vertex Offet")]
   [SerializeField, Min(0f)] private float _vertexOffsetMin = 0.05f;
   [SerializeField, Min(0f)] private float _vertexOffsetMax = 0.1f;
   
   [Header("Shake Tween")]
   [SerializeField, Min(0f)] private float _shakeStrengthMin = 0.04f;
   [SerializeField, Min(0f)] private float _shakeStrengthMax = 0.08f;
   [SerializeField, Min(0f)] private float _shakeDurationMin = 0.2f;
   [SerializeField, Min(0f)] private float _shakeDurationMax = 0.3f;
   
   [Header("Punch Tween")]
   [SerializeField, Min(0f)] private float _punchDelayMin = 0.04f;
   [SerializeField, Min(0f)] private float _punchDelayMax = 0.06f;
   [SerializeField, Min(0f)] private float _punchDurationMin = 0.2f;
   [SerializeField, Min(0f)] private float _punchDurationMax = 0.6f;
   [SerializeField, Min(0f), FormerlySerializedAs("_punchStrengthMin")] private float _punchStrengthForwardMin = 0.2f;
   [SerializeField, Min(0f), FormerlySerializedAs("punchStrengthMax")] private float _punchStrengthForwardMax = 1f;
   [SerializeField, Min(0f)] private float _punchStrengthUpwardsMin = 0.2f;
   [SerializeField, Min(0f)] private float _punchStrengthUpwardsMax = 3f;

   /// <summary>
   /// Holds the charge objects taken from the pool and not yet released, so ClearChargeObjects can
   /// return them if their routines are cut short.
   /// </summary>
   private HashSet<GameObject> _wireChargeObjects = new HashSet<GameObject>();

   public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
   public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
   public Wire Wire => RepresentedObject as Wire;

   public void TriggerCharge(int chargeValue)
   {
      // A charge of zero or less does nothing and leaves any running effect in place.
      if (chargeValue <= 0)
      {
         return;
      }

      // Coroutines are stopped before clearing because a stopped ChargeRoutine never reaches its
      // own Release, so its object must be returned here.
      StopAllCoroutines();
      ClearChargeObjects();
      
      chargeValue = Mathf.Clamp(chargeValue, 0, MaxChargeValue);
      float length = _wireUISpline.Spline.GetLength();
      // Example: charge 1 gives 0, charge 3 gives 2/5 = 0.4, and charge 6 gives 1. A charge of 10
      // is first clamped to 6.
      float interpolation = Mathf.Max(chargeValue - 1, 0) / (float)(MaxChargeValue - 1);
      
      TweenShake(_wireUISpline.SplineData, interpolation);
      StartCoroutine(TweenPunchRoutine(_wireUISpline.SplineData, interpolation));

      float chargeSpeed = Mathf.Lerp(_speedMin, _speedMax, interpolation);
      // Example: a spline of length 30 uses speed 20 at interpolation 0, so the crossing takes 1.5
      // s. At interpolation 1 the speed is 15 and it takes 2 s.
      float chargeDuration = length / chargeSpeed;

      // The pulse and the charge object share the same duration and easing, so the glow and the
      // moving object stay level along the wire.
      StartCoroutine(PulseRoutine(chargeDuration, interpolation));
      StartCoroutine(ChargeRoutine(chargeDuration, interpolation));
   }

   private void OnEnable()
   {
      Wire.ChargeConfig.ChargeValueChanged += OnChargeValueChanged;
   }

   private void OnDisable()
   {
      Wire.ChargeConfig.ChargeValueChanged -= OnChargeValueChanged;
   }

   private void OnDestroy()
   {
      StopAllCoroutines();
      ClearChargeObjects();
   }

   private void ClearChargeObjects()
   {
      // If the pool manager is no longer valid, the objects are only forgotten here, not released.
      if (BasicManager<ObjectPoolManager>.IsInstanceValid)
      {
         foreach (GameObject pulseObject in _wireChargeObjects)
         {
            BasicManager<ObjectPoolManager>.instance.WireChargePool.Release(pulseObject);
         }
      }
      
      _wireChargeObjects.Clear();
   }

   private void OnChargeValueChanged()
   {
      TriggerCharge(Wire.ChargeConfig.CurrentChargeValue);
   }

   private IEnumerator PulseRoutine(float duration, float interpolation, float delay = 0f)
   {
      if (delay > 0)
      {
         yield return new WaitForSeconds(delay);  
      }
      
      _wireUIMaterial.MaterialPulseColor = Color.white;
      // Width is divided by spline length so it matches the 0–1 scale of the pulse position. For
      // example, width 2 on a wire of length 20 gives 0.1.
      _wireUIMaterial.MaterialPulseWidth = Mathf.Lerp(_widthMin, _widthMax, interpolation) / _wireUISpline.Spline.GetLength();
      _wireUIMaterial.MaterialPulseIntensity = Mathf.Lerp(_intensityMin, _intensityMax, interpolation);
      _wireUIMaterial.MaterialPulseVertexOffset = Mathf.Lerp(_vertexOffsetMin, _vertexOffsetMax, interpolation);
      
      var timer = 0f;
      // The timer grows by frame time, so the last loop pass can stop short of progress 1. The
      // lines after the loop set the final state explicitly.
      while (timer < duration)
      {
         var progress = timer / duration;
         _wireUIMaterial.MaterialPulsePosition = GetEasedValue(progress, interpolation);
         timer += Time.deltaTime;
         yield return null;
      }
      
      // Leaves the pulse at the far end and sets intensity and vertex offset to zero, so no glow
      // remains.
      _wireUIMaterial.MaterialPulsePosition = 1f;
      _wireUIMaterial.MaterialPulseIntensity = 0f;
      _wireUIMaterial.MaterialPulseVertexOffset = 0f;
   }

   private IEnumerator ChargeRoutine(float chargeDuration, float interpolation)
   {
      // The object stays in the tracking set until the loop ends, so TriggerCharge or OnDestroy
      // can release it if the routine is stopped.
      GameObject wireChargeObject = BasicManager<ObjectPoolManager>.instance.WireChargePool.Get();
      _wireChargeObjects.Add(wireChargeObject);
      
      var timer = 0f;
      while (timer < chargeDuration)
      {
         var progress = timer / chargeDuration;
         var easedValue = GetEasedValue(progress, interpolation);
         
         // Evaluate takes a normalized 0–1 position. The object is moved only when evaluation
         // succeeds; otherwise it keeps last frame's pose.
         if (_wireUISpline.Spline.Evaluate(easedValue, out float3 position, out var forward, out _))
         {
            wireChargeObject.transform.position = position;
            wireChargeObject.transform.rotation = Quaternion.LookRotation(forward);
         }
         
         timer += Time.deltaTime;
         yield return null;
      }

      BasicManager<ObjectPoolManager>.instance.WireChargePool.Release(wireChargeObject);
      _wireChargeObjects.Remove(wireChargeObject);
   }

   private void TweenShake(WireSplineData splineData, float interpolation)
   {
      float strength = Mathf.Lerp(_shakeStrengthMin, _shakeStrengthMax, interpolation);
      float duration = Mathf.Lerp(_shakeDurationMin, _shakeDurationMax, interpolation);
      
      // Shakes the curve centre through WireSplineData's public setter with vibrato 50 and
      // randomness 90. The two true flags ignore the z axis and fade the shake out.
      DOTween.Shake(() => splineData.CenterPosition, position => splineData.CenterPosition = position, duration, strength, 50, 90f, true, true, ShakeRandomnessMode.Harmonic);
   }

   private IEnumerator TweenPunchRoutine(WireSplineData splineData, float interpolation)
   {
      float punchDelay = Mathf.Lerp(_punchDelayMin, _punchDelayMax, interpolation);
      yield return BasicManager<TimingManager>.instance.WaitForSeconds(punchDelay);
      
      float duration = Mathf.Lerp(_punchDurationMin, _punchDurationMax, interpolation);
      float strengthForwards = Mathf.Lerp(_punchStrengthForwardMin, _punchStrengthForwardMax, interpolation);
      float strengthUpwards = Mathf.Lerp(_punchStrengthUpwardsMin, _punchStrengthUpwardsMax, interpolation);
      
      // Combines a push along the wire with a lift along negative z. For example, interpolation
      // 0.5 gives a forward strength of 0.6 and an upward strength of 1.6.
      Vector3 strength = splineData.WireVector.normalized * strengthForwards + Vector3.back * strengthUpwards;
      
      // With the default delay of 0.04–0.06 s and a shake of 0.2–0.3 s, the punch starts while the
      // shake is still running, so both tweens write CenterPosition.
      DOTween.Punch(() => splineData.CenterPosition, position => splineData.CenterPosition = position, strength, duration, 0, punchDelay);
   }

   private float GetEasedValue(float value, float interpolation)
   {
      // Blends two easing curves: at interpolation 0 only _easeMin applies, and at 1 only
      // _easeMax. For example, progress 0.5 gives 0.5 under both Linear and InOutCubic, so the
      // midpoint timing is the same at any charge.
      float easedValueMin = DOVirtual.EasedValue(0f, 1f, value, _easeMin);
      float easedValueMax = DOVirtual.EasedValue(0f, 1f, value, _easeMax);

      return Mathf.Lerp(easedValueMin, easedValueMax, interpolation);
   }
}
