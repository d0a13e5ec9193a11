/*
 * Button element that combines its own interactable flag with an optional specificity, which can
 * also decide visibility and add click behaviour. Refresh pushes visibility and the combined
 * interactable state onto the Unity Button and the canvas group. Pointer enter plays the hover
 * sound, and a click plays the click or error sound from the sound config.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Codecks;

public class UIButton : UIElement, IHasFMODSound, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    public Button button;
    [SerializeField] private FMODSoundConfig fMODSoundConfig;

    public UIButtonSpecificity specificity;

    public FMODSoundConfig SoundConfig => fMODSoundConfig;

    /// <summary>
    /// Own flag only; the value actually used is this flag ANDed with the specificity's answer,
    /// read through IsInteractable.
    /// </summary>
    protected bool _isInteractable = true;

    public virtual bool IsInteractable
    {
        get 
        {
            // Example: own flag true and specificity returning false gives false; with no
            // specificity, only the own flag counts.
            bool interactable = _isInteractable;
            if (specificity != null) interactable &= specificity.IsInteractable();
            return interactable;
        }
        set 
        {
            _isInteractable = value;
            // Setting the flag applies the new state at once, but a change in the specificity's
            // answer needs an explicit RefreshInteractivity call.
            RefreshInteractivity();
        }
    }

    public override bool IsVisible()
    {
        // Uses Unity's object test, so a missing or destroyed specificity counts as visible.
        return !specificity || specificity.IsVisible();
    }

    public override void Start()
    {
        base.Start();
        Refresh();
    }

    public void Refresh()
    {
        RefreshVisibility();
        RefreshInteractivity();
    }

    public virtual void RefreshInteractivity()
    {
        // Without a Button nothing changes, not even the canvas group.
        if (button)
        {
            if (IsInteractable)
            {
                if(canvasGroup) canvasGroup.interactable = true;
                button.interactable = true;
            }
            else 
            {
                if(canvasGroup) canvasGroup.interactable = false;
                button.interactable = false;
            }
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        if (IsInteractable && SoundConfig)
            SoundConfig?.Play("hover");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
    }

    public override void Click()
    {
        base.Click();
        // The base click runs either way, and the sound tells the player whether the button was
        // usable.
        if (IsInteractable) 
        {
            SoundConfig?.Play("click");
        }
        else 
        {
            SoundConfig?.Play("error");
        }
    }
}
