/*
 * A clickable camp building that does one of three things: opens its specificity once unlocked,
 * takes plasma downpayments toward unlocking, or rattles its tooltip while locked. Its unlock
 * state lives in a controller fetched on each access, from the tutorial manager when one is valid
 * and otherwise from the progression manager. Each downpayment spends one plasma and records the
 * payment on the current camp visit. When the count reaches the configured cost, an unlock
 * sequence runs that blocks saving during a 1.5-second wait and then saves progress.
 */
using System.Collections;
using FMODUnity;
using KoboldKit;
using UnityEngine;
using UnityEngine.Serialization;

public class CampStructure : Basic, IRepresentable, IHasFMODSound, IClickable, IHasName, IHasDescription
{
    [SerializeField][FormerlySerializedAs("camp")] public Camp Camp;

    public CampStructureConfiguration Configuration;

    [SerializeField] protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig => representationConfig;

    [SerializeField] private FMODSoundConfig fMODSoundConfig;
    public FMODSoundConfig SoundConfig => fMODSoundConfig;

    public CampStructureSpecificity Specificity;

    /// <summary>
    /// This is looked up again on every access and is null when neither manager is valid, so Click
    /// and both sequences need one of the managers present.
    /// </summary>
    public CampStructureUnlockController UnlockController
    {
        get
        {
            if (TutorialManager.IsInstanceValid)
            {
                return TutorialManager.instance.GetUnlockController(Configuration);
            }

            if (ProgressionManager.IsInstanceValid)
            {
                return ProgressionManager.instance.GetUnlockController(Configuration);
            }

            return null;
        }
    }

    public override string Name()
    {
        return ExtensionMethods.Localize($"name-{Configuration.name}");
    }

    public string Description()
    {
        return ExtensionMethods.Localize($"description-{Configuration.name}");
    }

    public void Click()
    {
        RepresentationConfig.RepresentationTooltip().HardShow();
        LevelSequenceCampVisit campVisit = SequenceQueue.instance.CurrentLevelSequence as LevelSequenceCampVisit;
        // An unlocked structure without a specificity falls through to the downpayment and locked
        // checks.
        if (UnlockController.UnlockStatus == UnlockStatus.unlocked && Specificity != null)
        {
            StartCoroutine(Specificity.Open(campVisit));
        }
        else if (UnlockController.AllowsDownpayment(campVisit))
        {
            StartCoroutine(DownpaymentSequence(campVisit));
        }
        else if (UnlockController.UnlockStatus == UnlockStatus.locked)
        {
            SoundConfig?.Play("locked");
            (RepresentationConfig.RepresentationTooltip().specificity as TooltipSpecificityCampStructure).Animator
                .SetTrigger("Rattle");
        }
    }
    
    private IEnumerator DownpaymentSequence(LevelSequenceCampVisit campVisit)
    {
        EconomyManager.instance.SpendPlasma(1);
        // Records that this structure was paid into during this visit, keyed by its configuration.
        campVisit.CampStructureDownpayments[Configuration] = true;
        UnlockController.CurrentDownpayment++;
        // Example: with PlasmaToUnlock 3, the third downpayment raises the count to 3 and starts
        // the unlock.
        if (UnlockController.CurrentDownpayment >= Configuration.PlasmaToUnlock)
        {
            yield return StartCoroutine(UnlockSequence());
        }
    }
    
    private IEnumerator UnlockSequence()
    {
        SoundConfig?.Play("beginUnlock");
        SoundConfig?.Play("rattle");
        // Saving stays disabled across the wait, so no save captures the intermediate unlocking
        // status; it is re-enabled just before the explicit save.
        SavegameManager.instance.IsSavingTemporarilyIllegal = true;
        UnlockController.UnlockStatus = UnlockStatus.unlocking;
        yield return TimingManager.instance.WaitForSeconds(1.5f);
        SoundConfig?.Play("success");
        SoundConfig?.Stop("rattle");
        UnlockController.UnlockStatus = UnlockStatus.unlocked;
        Camp.StructureUnlocked.Invoke();
        SavegameManager.instance.IsSavingTemporarilyIllegal = false;
        ProgressionManager.instance.Save();
    }
}
