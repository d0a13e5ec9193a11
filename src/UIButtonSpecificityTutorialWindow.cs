/*
 * Drives a tutorial window's close button from its TutorialSequence. The button is interactable
 * only when the sequence's condition is met, the animator receives that state, and a click closes
 * the sequence. When the condition becomes met while navigation input is in use, selection moves
 * to the button, and this is tried again on screen layout changes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIButtonSpecificityTutorialWindow : UIButtonSpecificity, IHasAnimator
{
    public TutorialSequence tutorialSequence;

    [SerializeField] Animator _animator;
    public Animator Animator => _animator;

    /// <summary>
    /// When true, fulfilment does not pull selection onto the button.
    /// </summary>
    public bool dontForceToButtonWhenFulfilled;

    /// <summary>
    /// When true, navigation is locked after selection is forced onto the button.
    /// </summary>
    public bool lockInputNavigationWhenFulfilled;

    public override bool IsInteractable()
    {
        return tutorialSequence.IsConditionFulfilled;
    }

    public override void Start()
    {
        base.Start();

        // Directional navigation is turned off, so the button is reached only through the forced
        // selection below.
        _uiButton.button.navigation = new Navigation() { mode = Navigation.Mode.None };

        // Runs once before subscribing, to catch a sequence that is already fulfilled.
        OnFulfilmentStatusChanged();

        tutorialSequence.fulfilmentStatusChanged.AddListener(_uiButton.RefreshInteractivity);
        tutorialSequence.fulfilmentStatusChanged.AddListener(ExchangeValuesWithAnimator);
        tutorialSequence.fulfilmentStatusChanged.AddListener(OnFulfilmentStatusChanged);
        BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(OnFulfilmentStatusChanged);
    }

    public void ExchangeValuesWithAnimator()
    {
        Animator.SetBool("isConditionFulfilled", tutorialSequence.IsConditionFulfilled);
    }

    public override void Click()
    {
        base.Click();
        tutorialSequence.Close();
    }

    private void OnFulfilmentStatusChanged()
    {
        if (tutorialSequence.IsConditionFulfilled && BasicManager<InputManager>.instance.IsUsingNavigation && !dontForceToButtonWhenFulfilled)
        {
            StartCoroutine(ForceSelectionToButtonAfterAFrame());
        }
    }

    private IEnumerator ForceSelectionToButtonAfterAFrame()
    {
        yield return new WaitForEndOfFrame();

        BasicManager<InputManager>.instance.GameInputController.ForceSelection(_uiButton.GetComponent<Selectable>());
        BasicManager<InputManager>.instance.GameInputController.ChangeState(GameInputController.State.Navigation);

        if (lockInputNavigationWhenFulfilled)
            BasicManager<InputManager>.instance.GameInputController.IsNavigationLocked = true;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Removal from the screen manager is skipped when its instance is no longer valid.
        if (BasicManager<ScreenManager>.IsInstanceValid)
            BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(OnFulfilmentStatusChanged);

        tutorialSequence.fulfilmentStatusChanged.RemoveListener(_uiButton.RefreshInteractivity);
        tutorialSequence.fulfilmentStatusChanged.RemoveListener(ExchangeValuesWithAnimator);
        tutorialSequence.fulfilmentStatusChanged.RemoveListener(OnFulfilmentStatusChanged);
    }
}
