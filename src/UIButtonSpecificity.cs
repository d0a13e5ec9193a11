/*
 * Base for behaviour attached to a UIButton. By default the button is always interactable and
 * visible, and Click forwards to the button's own Click. Start and OnDestroy are empty hooks for
 * subclasses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class UIButtonSpecificity : MonoBehaviour
{
    [FormerlySerializedAs("button")] [SerializeField]
    protected UIButton _uiButton;

    public virtual bool IsInteractable()
    {
        return true;
    }

    public virtual bool IsVisible()
    {
        return true;
    }

    public virtual void Start()
    {
    }

    public virtual void Click()
    {
        _uiButton.Click();
    }

    public virtual void OnDestroy()
    {
    }
}
