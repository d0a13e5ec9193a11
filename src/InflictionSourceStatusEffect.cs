/*
 * Produces status-effect inflictions and exposes, as an object reference, the status-effect
 * instance from the most recent sequence it built. InstantiateSequence copies the duration source
 * and the affected flag onto the new InflictionSequenceStatusEffect, attaches an infliction
 * carrying the configured effect and mode, and remembers that sequence. GetReference,
 * GetProjectedReference and GetTargets all read from that remembered sequence, so they return
 * something only after a sequence has been built and has its instance.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class InflictionSourceStatusEffect : InflictionSource, IObjectReference {

    [SerializeField] private StatusEffectConfig                 _statusEffectConfig;
    [SerializeField] [FormerlySerializedAs("setIsAffected")    ] private bool                        _setIsAffected                  = false;
    [SerializeField] [FormerlySerializedAs("durationSource")   ] private Basic                       _durationSource                 = default;
    [SerializeField] [FormerlySerializedAs("inflictionMode")   ] private StatusEffectInflictionMode _inflictionMode;
    /// <summary>
    /// Overwritten by every InstantiateSequence call, so only the newest sequence is visible
    /// through the reference methods.
    /// </summary>
    [SerializeField]                                             private InflictionSequenceStatusEffect _lastInflictionSequence       = default;

    public override void Start() {
        base.Start();

        // A missing config is only logged; inflictions are still built with a null
        // StatusEffectConfig.
        if (!this._statusEffectConfig) {
            Debug.LogError(this.name + " has no statusEffectConfig", this);
        }
    }

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence = null) {
        // The instruction is ignored, and the result is the same last instance that GetReference
        // returns.
        return GetReference(sequence);
    }

    public Basic GetReference(BasicSequence sequence = null) {
        // The sequence argument is ignored; a missing remembered sequence, or one with no instance
        // yet, gives null.
        if (this._lastInflictionSequence && this._lastInflictionSequence.StatusEffectInstance) {
            return this._lastInflictionSequence.StatusEffectInstance;
        } else {
            return null;
        }
    }

    public System.Collections.Generic.List<Basic> GetTargets(BasicSequence sequence = null) {
        if (this._lastInflictionSequence && this._lastInflictionSequence.StatusEffectInstance) {
            return new System.Collections.Generic.List<Basic> { this._lastInflictionSequence.StatusEffectInstance };
        } else {
            // Returns an empty list rather than null when nothing is available.
            return new System.Collections.Generic.List<Basic>();
        }
    }

    public override BasicSequence InstantiateSequence() {
        var gameObject                              = new GameObject();
        var inflictionSequenceStatusEffect          = gameObject.AddComponent<InflictionSequenceStatusEffect>();
        inflictionSequenceStatusEffect.Source       = this;
        inflictionSequenceStatusEffect.DurationSource = this._durationSource;
        inflictionSequenceStatusEffect.infliction   = InstantiateInfliction();
        inflictionSequenceStatusEffect.SetIsAffected = this._setIsAffected;
        // The sequence is recorded at creation, so reference reads go to it even before it runs,
        // and they return nothing until it has an instance.
        this._lastInflictionSequence = inflictionSequenceStatusEffect;
       
        return inflictionSequenceStatusEffect;
    }

    /// <summary>
    /// Create an infliction source specific sequence. Override to create a more specific infliction type.
    /// </summary>
    public override Infliction InstantiateInfliction(AbilityInstruction abilityInstruction = null) {
        var inflictionStatusEffect               = ScriptableObject.CreateInstance("InflictionStatusEffect") as InflictionStatusEffect;
        inflictionStatusEffect.inflictionSource = this;
        inflictionStatusEffect.StatusEffectConfig = this._statusEffectConfig;
        inflictionStatusEffect.InflictionMode = this._inflictionMode;
        return inflictionStatusEffect;
    
    }
}
