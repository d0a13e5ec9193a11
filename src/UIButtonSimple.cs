/*
 * Minimal button that only plays its hover sound on pointer enter, and only while its Unity Button
 * is interactable and a sound config is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Codecks;

public class UIButtonSimple : MonoBehaviour, IPointerEnterHandler
{
    [field: SerializeField] public Button UiButton { get; private set; }
    [field: SerializeField] public Animator Animator { get; private set; }
    [field: SerializeField] public FMODSoundConfig SoundConfig { get; private set; }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (UiButton.IsInteractable() && SoundConfig)
            SoundConfig?.Play("hover");
    }
}
