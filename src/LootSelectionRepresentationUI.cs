/*
 * Drives the loot screen's action buttons and crown badge. OnEnable wires the revive, skip, reroll
 * and continue buttons to the matching LootSelection actions. It also subscribes UpdateButtons to
 * plasma, pick and reroll-cost changes, reparents the object under the right event screen's
 * canvas, and sets the crown. OnDisable removes the same listeners before calling the base class.
 * Button visibility is recomputed only when one of the subscribed events fires; enabling the
 * object does not recompute it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootSelectionRepresentationUI : BasicVisual
{
    [SerializeField]
    private LootSelection _lootSelection;

    [SerializeField]
    private UIButtonSimple _reviveButton;
    [SerializeField]
    private UIButtonSimple _skipButton;
    [SerializeField]
    private UIButtonSimple _rerollButton;
    [SerializeField]
    private UIButtonSimple _continueButton;

    [SerializeField]
    private LootCrownIcon _crownIcon;

    protected override void OnEnable()
    {
        base.OnEnable();

        BasicManager<RunManager>.instance.currentRun.economy.PlasmaAmountChanged += UpdateButtons;
        _lootSelection.PicksChanged += UpdateButtons;
        _lootSelection.RerollCostChanged.AddListener(UpdateButtons);
        _reviveButton.UiButton.onClick.AddListener(_lootSelection.Revive);
        _skipButton.UiButton.onClick.AddListener(_lootSelection.Skip);
        _rerollButton.UiButton.onClick.AddListener(_lootSelection.Reroll);
        _continueButton.UiButton.onClick.AddListener(_lootSelection.Continue);

        // Passing false for worldPositionStays keeps the local layout values relative to the new
        // canvas instead of preserving the world position.
        transform.SetParent(BasicManager<ScreenManager>.instance.eventScreenRight.screenHalfCanvas.transform, false);

        UpdateCrownIcon();
    }

    protected override void OnDisable()
    {
        _reviveButton.UiButton.onClick.RemoveListener(_lootSelection.Revive);
        _skipButton.UiButton.onClick.RemoveListener(_lootSelection.Skip);
        _rerollButton.UiButton.onClick.RemoveListener(_lootSelection.Reroll);
        _continueButton.UiButton.onClick.RemoveListener(_lootSelection.Continue);
        _lootSelection.PicksChanged -= UpdateButtons;
        _lootSelection.RerollCostChanged.RemoveListener(UpdateButtons);

        // The RunManager may already be destroyed during shutdown. Only the plasma subscription
        // goes through it, so only that removal is guarded.
        if (BasicManager<RunManager>.IsInstanceValid)
        {
            BasicManager<RunManager>.instance.currentRun.economy.PlasmaAmountChanged -= UpdateButtons;
        }

        base.OnDisable();
    }

    private void UpdateCrownIcon()
    {
        // The crown appears only for battle sequences whose rating is not hidden, tinted by the
        // battle's current grade. Every other sequence type hides it.
        if (_lootSelection.LevelSequence is BattleSequence battleSequence && !battleSequence.Battle.DontShowRating)
        {
            _crownIcon.RefreshColor(battleSequence.Battle.rating.currentGrade);
            _crownIcon.gameObject.SetActive(true);
        }
        else
        {
            _crownIcon.gameObject.SetActive(false);
        }
    }

    private void UpdateButtons()
    {
        _reviveButton.gameObject.SetActive(_lootSelection.CanRevive);
        _skipButton.gameObject.SetActive(_lootSelection.CanSkip);
        _rerollButton.gameObject.SetActive(_lootSelection.CanReroll);

        // Continue is shown, and its animator condition set, only after a pick. Forcing selection
        // onto it then moves controller or keyboard focus to the continue button.
        _continueButton.gameObject.SetActive(_lootSelection.HasPicked);
        _continueButton.Animator.SetBool("isConditionFulfilled", _lootSelection.HasPicked);
        if (_lootSelection.HasPicked)
        {
            BasicManager<InputManager>.instance.GameInputController.ForceSelection(_continueButton.GetComponent<Selectable>());
        }
    }
}
