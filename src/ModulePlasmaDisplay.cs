/*
 * Drives an animator from a module's plasma, charge and status state by pushing module and economy
 * values into animator parameters. Start subscribes ExchangeValuesWithAnimator to the module's
 * charge, sequencing, modification, wiring, status, rack and durability events. It also subscribes
 * to the sequence queue and, when an economy manager exists, to its plasma events, then pushes
 * once. OnDestroy removes these subscriptions behind existence checks. No text is written here.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class ModulePlasmaDisplay : BasicDisplay, ISubordinateUI, IHasAnimator
{
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField]
    private BasicVisual _superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    public Module Module => RepresentedObject as Module;

    /// <summary>
    /// Passed straight through to the animator's alwaysShowCharge parameter on every push.
    /// </summary>
    public bool alwaysShowCharge;

    [SerializeField] private Animator animator;

    public Animator Animator => animator;

    public bool showAbsoluteValue;

    /// <summary>
    /// Current plasma from the economy manager, or 2 when no manager instance is valid, so the
    /// animator always gets an integer.
    /// </summary>
    private int PlasmaValue
    {
        get { return BasicManager<EconomyManager>.IsInstanceValid ? BasicManager<EconomyManager>.instance.Plasma : 2; }
    }

    public override void Start()
    {
        base.Start();
        // ChargeValueChanged is a C# event, so it uses += and -=, unlike the UnityEvent listeners
        // below. The SequenceQueue instance must exist when Start runs, while the economy manager
        // is optional.
        Module.ChargeConfig.ChargeValueChanged += ExchangeValuesWithAnimator;
        Module.ModuleAbility.sequencingStatusChanged.AddListener(ExchangeValuesWithAnimator);
        Module.modificationConfig.ModificationChanged.AddListener(ExchangeValuesWithAnimator);
        BasicManager<SequenceQueue>.instance.SequenceChanged.AddListener(ExchangeValuesWithAnimator);
        Module.ModuleWiring.wiringChanged.AddListener(ExchangeValuesWithAnimator);
        Module.StatusEffectBucket.statusChanged.AddListener(ExchangeValuesWithAnimator);
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        Module.ModuleDurability.durabilityChanged.AddListener(ExchangeValuesWithAnimator);

        // If the economy manager is absent at Start, plasmaValue only updates on module or
        // sequence events, never on plasma changes.
        if (BasicManager<EconomyManager>.IsInstanceValid)
        {
            BasicManager<EconomyManager>.instance.PlasmaReceived += ExchangeValuesWithAnimator;
            BasicManager<EconomyManager>.instance.PlasmaSpent += ExchangeValuesWithAnimator;
            BasicManager<EconomyManager>.instance.PlasmaAmountChanged += ExchangeValuesWithAnimator;
        }

        // Keeps animator parameters across a disable and re-enable.
        animator.keepAnimatorStateOnDisable = true;
        ExchangeValuesWithAnimator();
    }

    private void OnRackChange(ModuleRack oldRack, ModuleRack newRack)
    {
        ExchangeValuesWithAnimator();
    }

    public void ExchangeValuesWithAnimator()
    {
        // True only when the owner is a combatant whose turn system reports IsOnTheGo; any other
        // owner, including none, gives false.
        Animator.SetBool("ownerOnTheGo",
            Module.Owner() is ICombatant combatant && combatant.TurnSystem.IsOnTheGo);
        Animator.SetInteger("plasmaValue", PlasmaValue);
        Animator.SetInteger("totalModificationValue", Module.modificationConfig.TotalModification);
        Animator.SetBool("alwaysShowCharge", alwaysShowCharge);
        Animator.SetBool("willBeFired", Module.ModuleAbility.WillBeFiredThisTurn());
        Animator.SetBool("isModifying", Module.modificationConfig.IsModifying);
        Animator.SetBool("afflictedByStatus", Module.StatusEffectBucket.IsAffected != StatusAffection.none);
        // The unwired-jack check drives a parameter named flicker here.
        Animator.SetBool("flicker", Module.ModuleWiring.HasJackThatIsNotWiredThrough());
        Animator.SetBool("isDestroyed", Module.ModuleDurability.IsDestroyed);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Module listeners are removed only while Module tests true; manager listeners are removed
        // separately, each behind its own instance check.
        if (Module)
        {
            Module.ChargeConfig.ChargeValueChanged -= ExchangeValuesWithAnimator;
            Module.ModuleAbility.sequencingStatusChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.modificationConfig.ModificationChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.ModuleWiring.wiringChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.StatusEffectBucket.statusChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.SocketPlacement.ChangedRack.RemoveListener(OnRackChange);
            Module.ModuleDurability.durabilityChanged.RemoveListener(ExchangeValuesWithAnimator);
        }

        if (BasicManager<SequenceQueue>.IsInstanceValid)
            BasicManager<SequenceQueue>.instance.SequenceChanged.RemoveListener(ExchangeValuesWithAnimator);
        if (BasicManager<EconomyManager>.IsInstanceValid)
        {
            BasicManager<EconomyManager>.instance.PlasmaReceived -= ExchangeValuesWithAnimator;
            BasicManager<EconomyManager>.instance.PlasmaSpent -= ExchangeValuesWithAnimator;
            BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= ExchangeValuesWithAnimator;
        }
    }
}
