/*
 * Shows a module's total modification as a signed number and drives an animator from the module's
 * state. Start subscribes to the module's modification, durability, status, wiring and rack events
 * and to the sequence queue. Each event pushes fresh animator parameters and refreshes the
 * localized text and visibility. OnDestroy removes those listeners. When the module is destroyed
 * or out of order, the text becomes two random letters, and FixedUpdate rerolls them while any
 * status effect applies.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class ModuleModificationDisplay : LocalizedDisplaySpecificity, ISubordinateUI, IHasAnimator
{
    [FormerlySerializedAs("superordinateRepresentation")]
    [SerializeField] private BasicVisual _superordinateRepresentation;
    /// <summary>
    /// Two random letters picked once in Start. They are shown instead of the number for destroyed
    /// or out-of-order modules, and are protected so subclasses can return the same string.
    /// </summary>
    protected string _displayStringOnDestroyed;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    public Module Module => RepresentedObject as Module;

    [SerializeField] private Animator animator;

    public Animator Animator => animator;

    [SerializeField] private StatusEffectConfig _statusEffectCooldown;

    [SerializeField] private StatusEffectConfig _statusEffectOutOfOrder;

    /// <summary>
    /// Visible when either the raw modification value or the total is nonzero; for example, a raw
    /// value of 0 with a total of 3 still shows.
    /// </summary>
    public override bool IsVisible()
    {
        return (Module.modificationConfig.modificationValue.GetValue() != 0) |
               (Module.modificationConfig.TotalModification != 0);
    }

    public override void Start()
    {
        base.Start();

        // Every AddListener here has a matching RemoveListener in OnDestroy. The SequenceQueue
        // instance must exist when Start runs.
        BasicManager<SequenceQueue>.instance.SequenceChanged.AddListener(ExchangeValuesWithAnimator);
        Module.modificationConfig.ModificationChanged.AddListener(_localizedDisplay.RefreshVisibility);
        Module.modificationConfig.ModificationChanged.AddListener(ExchangeValuesWithAnimator);
        Module.modificationConfig.ModificationChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        Module.ModuleDurability.durabilityChanged.AddListener(ExchangeValuesWithAnimator);
        Module.ModuleDurability.durabilityChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        Module.StatusEffectBucket.statusChanged.AddListener(ExchangeValuesWithAnimator);
        Module.StatusEffectBucket.statusChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        Module.ModuleWiring.wiringChanged.AddListener(ExchangeValuesWithAnimator);
        Module.ModuleWiring.wiringChanged.AddListener(_localizedDisplay.RefreshVisibility);
        Module.ModuleWiring.wiringChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        
        _displayStringOnDestroyed = ExtensionMethods.RandomLetter() + "" + ExtensionMethods.RandomLetter();


        // Keeps animator state and parameters across a disable and re-enable, so values pushed
        // here survive without a fresh event.
        animator.keepAnimatorStateOnDisable = true;

        // Initial push so the animator matches the module before any event fires.
        ExchangeValuesWithAnimator();
    }

    private void OnRackChange(ModuleRack oldRack, ModuleRack newRack)
    {
        ExchangeValuesWithAnimator();
        _localizedDisplay.RefreshDisplayText();
    }

    public override string GrabLocalizedString()
    {
        // For a destroyed or out-of-order module, a total of -2 is replaced by the two stored
        // letters.
        if (Module.ModuleDurability.IsDestroyed ||
            Module.StatusEffectBucket.HasStatusEffect(_statusEffectOutOfOrder, false))
        {
            return _displayStringOnDestroyed;
        }

        return Module.modificationConfig.TotalModification.SignedString();
    }


    /// <summary>
    /// Runs every physics step while any status effect affects the module. It writes new random
    /// letters straight into the text, bypassing GrabLocalizedString, until a later
    /// RefreshDisplayText writes the normal string back.
    /// </summary>
    public void FixedUpdate()
    {
        if (Module.StatusEffectBucket.IsAffected != StatusAffection.none)
        {
            _localizedDisplay.display.text = ExtensionMethods.RandomLetter() + "" +
                                             ExtensionMethods.RandomLetter();
        }
    }


    /// <summary>
    /// Called from Start, from every subscribed event and from OnRackChange. moduleDisabled is true
    /// if either the cooldown effect or the out-of-order effect is present.
    /// </summary>
    public void ExchangeValuesWithAnimator()
    {
        // Without a rack, isFiringSequence keeps whatever value it last held.
        if (Module.SocketPlacement.Rack)
            Animator.SetBool("isFiringSequence", Module.SocketPlacement.Rack.IsLive);
        Animator.SetBool("moduleDisabled",
            Module.StatusEffectBucket.HasStatusEffect(_statusEffectCooldown, false) ||
            Module.StatusEffectBucket.HasStatusEffect(_statusEffectOutOfOrder, false));
        Animator.SetBool("isModifying", Module.modificationConfig.IsModifying);
        Animator.SetInteger("totalModificationValue", Module.modificationConfig.TotalModification);
        Animator.SetInteger("modificationBonus", Module.modificationConfig.ModificationBonus());
        Animator.SetBool("afflictedByStatus", Module.StatusEffectBucket.IsAffected != StatusAffection.none);
        Animator.SetBool("hasJackThatIsNotWiredThrough", Module.ModuleWiring.HasJackThatIsNotWiredThrough());
        Animator.SetBool("isDestroyed", Module.ModuleDurability.IsDestroyed);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // During destruction, each unsubscribe is guarded by an instance check, a Module truth
        // test or null-conditional access.
        if (BasicManager<SequenceQueue>.IsInstanceValid)
            BasicManager<SequenceQueue>.instance.SequenceChanged.RemoveListener(ExchangeValuesWithAnimator);
        if (Module)
        {
            Module.modificationConfig?.ModificationChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
            Module.modificationConfig?.ModificationChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.modificationConfig?.ModificationChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
            Module.StatusEffectBucket?.statusChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.StatusEffectBucket?.statusChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
            Module.ModuleDurability?.durabilityChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
            Module.ModuleDurability?.durabilityChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.SocketPlacement.ChangedRack.RemoveListener(OnRackChange);
            Module.ModuleWiring?.wiringChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.ModuleWiring?.wiringChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
            Module.ModuleWiring?.wiringChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        }
    }
}
