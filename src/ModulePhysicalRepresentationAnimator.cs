/*
 * Plays motion effects on a module's inner group transform: command lists on reposition begin and
 * end and on socket change, a punch, a looping jitter with a tapering fade-out, and a tilt toward
 * the mouse while repositioning. It listens to the module's socket-placement events between
 * OnEnable and OnDisable. Jitter and tilt run as coroutines controlled by boolean flags: stopping
 * only clears a flag, and the coroutine winds down on its own. Both write _moduleGroup, so each
 * checks the other's state before resetting position or rotation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;
using Sequence = DG.Tweening.Sequence;

public class ModulePhysicalRepresentationAnimator: MonoBehaviour
{
    [SerializeField] private ModulePhysicalRepresentation _modulePhysicalRepresentation;
    [SerializeField] private Transform _moduleGroup;
    
    [Header("Animations")]
    [SerializeField] private List<AnimationCommand> _animationsOnBeginReposition = new();
    [SerializeField] private List<AnimationCommand> _animationsOnSocketChange  = new();
    [SerializeField] private List<AnimationCommand> _animationsOnEndReposition  = new();
    
    [Header("Jitter")]
    [SerializeField, Min(0)] private int _jitterFadeOutLoops = 8;
    [SerializeField] private List<ModuleJitterSoundPair> _jitterSoundEmitters = new();
    
    [Header("Pointer")]
    [SerializeField, Min(0)] private float _maxRotationAngle = 3f;
    /// <summary>
    /// Fraction of the way from no rotation toward facing the pointer; 0.2 keeps a fifth of the
    /// full turn.
    /// </summary>
    [SerializeField, Range(0, 2)] private float _rotationStrength = 0.2f;
    /// <summary>
    /// Multiplied by the frame time to give the Slerp factor each frame.
    /// </summary>
    [SerializeField, Min(0)] private float _rotationSpeed = 20f;
    [SerializeField, Min(0)] private float _rotationFadeOutDuration = 0.1f;
    
    private Coroutine _jitterRoutine;
    private Coroutine _rotateTowardsPointerRoutine;
    
    private Sequence _jitterSequence;
    private Tween _punchTween;

    /// <summary>
    /// Read by the coroutines on each pass; clearing one lets its loop end and run the wind-down.
    /// </summary>
    private bool _isJittering;
    private bool _isRotatingTowardsPointer;

    public Module Module => _modulePhysicalRepresentation.RepresentedObject as Module;

    public void OnEnable()
    {
        Module.SocketPlacement.BeginRepositionOperation.AddListener(OnBeginRepositionOperation);
        Module.SocketPlacement.EndRepositionOperation.AddListener(OnEndRepositionOperation);
        Module.SocketPlacement.ChangedSocket += OnSocketChange;
    }
    
    private void OnBeginRepositionOperation()
    {
        foreach (AnimationCommand command in _animationsOnBeginReposition)
        {
            StartCoroutine(command.Execute(null));
        }
        
        // Pointer tilt only starts when input is not navigation, because the tilt reads the mouse.
        if(BasicManager<InputManager>.IsInstanceValid && !BasicManager<InputManager>.instance.IsUsingNavigation)
        {
            StartRotatingTowardsPointer();
        }
    }
    
    private void OnEndRepositionOperation()
    {
        foreach (AnimationCommand command in _animationsOnEndReposition)
        {
            StartCoroutine(command.Execute(null));
        }
        if(BasicManager<InputManager>.IsInstanceValid && !BasicManager<InputManager>.instance.IsUsingNavigation)
        {
            StopRotatingTowardsPointer();
        } 
    }

    public void OnSocketChange(SocketModule oldSocket, SocketModule newSocket, bool playSoundAndAnimations)
    {
        if (!playSoundAndAnimations)
        {
            return;
        }
        SetScreenShakePositionVector(oldSocket, newSocket);
        foreach (AnimationCommand command in _animationsOnSocketChange)
        {
            StartCoroutine(command.Execute(null));
        }
    }

    /// <summary>
    /// Writes the direction into the first screen-shake command in the socket-change list. The
    /// vector points from the new socket toward the old one, normalized: old at (2,0,0) and new at
    /// (0,0,0) gives (1,0,0). It is zero when either socket is missing or disallows module
    /// tweening.
    /// </summary>
    private void SetScreenShakePositionVector(SocketModule oldSocket, SocketModule newSocket)
    {
        AnimationCommandModuleScreenShake screenShakeCommand =
            _animationsOnSocketChange.Find(x => x is AnimationCommandModuleScreenShake) as AnimationCommandModuleScreenShake;

        if (oldSocket && newSocket && oldSocket.AllowModuleTweening && newSocket.AllowModuleTweening)
        {
            screenShakeCommand.ModuleRepositionVector =
                (oldSocket.PhysicalRepresentation().transform.position - newSocket.PhysicalRepresentation().transform.position).normalized;
        }
        else
        {
            screenShakeCommand.ModuleRepositionVector = Vector3.zero;
        }
    }
    
    /// <summary>
    /// Earlier jitter and punch tweens are completed, not just stopped, before the group is reset
    /// to zero so the punch starts from rest; completion snaps it back to zero.
    /// </summary>
    public void Punch(Vector3 vector, float duration, int vibrato = 10, float elasticity = 1f)
    {
        _jitterSequence?.Kill(true);
        _punchTween?.Kill(true);
        
        _moduleGroup.localPosition = Vector3.zero;
        _punchTween = _moduleGroup.DOPunchPosition(vector, duration, vibrato, elasticity);
        _punchTween.OnComplete((() => _moduleGroup.localPosition = Vector3.zero));
    }
    
    /// <summary>
    /// A missing config (Unity null) stops jitter; any other config starts or restarts it.
    /// </summary>
    public void SetJittering(ModuleJitterConfig jitterConfig)
    {
        if (!jitterConfig)
        {
            StopJittering();
        }
        else
        {
            StartJittering(jitterConfig);
        }
    }
    
    /// <summary>
    /// A running jitter is stopped outright, its sequence completed and all sounds silenced before
    /// the new one starts. The sound played is the emitter paired with this exact config.
    /// </summary>
    private void StartJittering(ModuleJitterConfig jitterConfig)
    {
        if (_jitterRoutine != null)
        {
            StopCoroutine(_jitterRoutine);
            _jitterSequence?.Kill(true);

            StopJitterSounds();
        }
        
        _isJittering = true;
        _jitterRoutine = StartCoroutine(JitterRoutine(jitterConfig));
        
        ModuleJitterSoundPair jitterSoundPair = _jitterSoundEmitters.Find(x => x.JitterConfig == jitterConfig);
        jitterSoundPair.SoundEmitter.Play();
    }

    /// <summary>
    /// Only clears the flag and sounds; the routine finishes its current shake and then plays the
    /// fade-out.
    /// </summary>
    private void StopJittering()
    {
        _isJittering = false;
        StopJitterSounds();
    }

    private void StopJitterSounds()
    {
        foreach (ModuleJitterSoundPair soundPair in _jitterSoundEmitters)
        {
            soundPair.SoundEmitter.Stop();
        }
    }

    /// <summary>
    /// Stops any earlier tilt routine so only one ever writes the rotation.
    /// </summary>
    public void StartRotatingTowardsPointer()
    {
        if (_rotateTowardsPointerRoutine != null)
        {
            StopCoroutine(_rotateTowardsPointerRoutine);
        }

        _isRotatingTowardsPointer = true;
        _rotateTowardsPointerRoutine = StartCoroutine(RotateTowardsPointerRoutine(ModularScreen.instance.screenCamera));
    }
    
    public void StopRotatingTowardsPointer()
    {
        _isRotatingTowardsPointer = false;
    }
    
    /// <summary>
    /// Strengths and duration are read once, so changing the config mid-jitter has no effect. After
    /// the loop, step i divides strength by 1.5 + 0.5i: with 8 steps the divisors are 1.5, 2, ...
    /// 5, so strength 0.3 falls from 0.2 to 0.06, and only the last step fades out.
    /// </summary>
    private IEnumerator JitterRoutine(ModuleJitterConfig jitterConfig)
    {
        float jitterPositionStrength = jitterConfig.JitterPositionStrength;
        float jitterRotationStrength = jitterConfig.JitterRotationStrength;
        float jitterDuration =  jitterConfig.JitterLoopDuration;
        
        while (_isJittering)
        {
            _jitterSequence = DOTween.Sequence();
            _jitterSequence.Append(_moduleGroup.DOShakePosition(jitterDuration, jitterPositionStrength,
                randomnessMode: ShakeRandomnessMode.Harmonic));
            _jitterSequence.Join(_moduleGroup.DOShakeRotation(jitterDuration, jitterRotationStrength,
                 randomnessMode:ShakeRandomnessMode.Harmonic));
            yield return _jitterSequence.WaitForCompletion();
        }
    
        _jitterSequence = DOTween.Sequence();
        for (int i = 0; i < _jitterFadeOutLoops; i++)
        {
            float strengthDivider = 1.5f + (i * 0.5f);
            bool fadeOut = i == _jitterFadeOutLoops - 1;
            _jitterSequence.Append(_moduleGroup.DOShakePosition(jitterDuration, jitterPositionStrength / strengthDivider,
                vibrato: 10, randomness: 90f, fadeOut: fadeOut,
                randomnessMode: ShakeRandomnessMode.Harmonic));
            
            _jitterSequence.Join(_moduleGroup.DOShakeRotation(jitterDuration, jitterRotationStrength / strengthDivider,
                 vibrato: 10, randomness: 90f, fadeOut: fadeOut, randomnessMode: ShakeRandomnessMode.Harmonic));
        }
        yield return _jitterSequence.WaitForCompletion();

        _jitterSequence?.Kill();
        _jitterSequence = null;

        // Position is reset only if no punch is running, and rotation only if the pointer tilt is
        // not, so neither effect is cut off.
        if (!_punchTween.IsActive())
        {
            _moduleGroup.localPosition = Vector3.zero;
        }

        if (!_isRotatingTowardsPointer)
        {
            _moduleGroup.localRotation = Quaternion.identity;
        }
        // Clearing the handle tells StartJittering no routine is left to stop.
        _jitterRoutine = null;
    }
    
        
    /// <summary>
    /// Each frame the pointer's screen position at z 0 becomes a world point; the look rotation
    /// from that point toward the group is blended from identity by strength, clamped, then
    /// approached by Slerp. At speed 20 and 60 fps the factor is about 0.33 per frame. After the
    /// loop, a tween returns the rotation to zero.
    /// </summary>
    private IEnumerator RotateTowardsPointerRoutine(Camera screenCamera)
    {
        while (_isRotatingTowardsPointer)
        {
            Vector3 mousePosition = Mouse.current.position.ReadValue();
            mousePosition.z = 0;
            Vector3 worldPosition = screenCamera.ScreenToWorldPoint(mousePosition);
            Quaternion targetRotation = Quaternion.LookRotation(_moduleGroup.position - worldPosition, Vector3.up);
            Quaternion desiredRotation = Quaternion.Lerp(Quaternion.identity, targetRotation, _rotationStrength); 
            desiredRotation = ClampRotation(desiredRotation, _maxRotationAngle);
            _moduleGroup.localRotation = Quaternion.Slerp(_moduleGroup.localRotation, desiredRotation, _rotationSpeed * Time.deltaTime);
            yield return null;
        }

        _moduleGroup.DOLocalRotate(Vector3.zero, _rotationFadeOutDuration);
        _rotateTowardsPointerRoutine = null;
    }

    /// <summary>
    /// eulerAngles are in 0 to 360, so each axis is first mapped into -180 to 180; with a limit of
    /// 3, an angle of 350 becomes -10 and clamps to -3 rather than to 3.
    /// </summary>
    private static Quaternion ClampRotation(Quaternion quaternion, float maxAngle) 
    { 
        float minAngle = maxAngle * -1;
        var convertedAngles = quaternion.eulerAngles;
        convertedAngles.x = Mathf.Clamp(NormalizeAngle(convertedAngles.x), minAngle, maxAngle);
        convertedAngles.y = Mathf.Clamp(NormalizeAngle(convertedAngles.y), minAngle, maxAngle); 
        convertedAngles.z = Mathf.Clamp(NormalizeAngle(convertedAngles.z), minAngle, maxAngle); 
        return Quaternion.Euler(convertedAngles); 
    }

    /// <summary>
    /// Only values above 180 are shifted, which is enough for eulerAngles input.
    /// </summary>
    private static float NormalizeAngle(float angle)
    {
        if (angle > 180f)
        {
            angle -= 360f;
        }

        return angle;
    }

    public void OnDisable()
    {
        Module.SocketPlacement.BeginRepositionOperation.RemoveListener(OnBeginRepositionOperation);
        Module.SocketPlacement.EndRepositionOperation.RemoveListener(OnEndRepositionOperation);
        Module.SocketPlacement.ChangedSocket -= OnSocketChange;
    }

    /// <summary>
    /// Kills tweens on the group and on this object, then clears both flags and silences jitter
    /// sounds.
    /// </summary>
    public void OnDestroy()
    {
        DOTween.Kill(_moduleGroup);
        DOTween.Kill(this);
        StopJittering();
        StopRotatingTowardsPointer();
    }
}
