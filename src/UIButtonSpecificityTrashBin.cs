/*
 * Button specificity that empties a module rack one module at a time. It is interactable only
 * while the rack holds at least one module, and it refreshes interactivity on each composition
 * change. On click it plays the dump sound and destroys the module at index 0.
 */
using UnityEngine;

public class UIButtonSpecificityTrashBin : UIButtonSpecificity
{
    public ModuleRack trashBin;

    public bool TrashBinHasModule()
    {
        return trashBin.Modules.Count > 0;
    }

    public override bool IsInteractable()
    {
        return TrashBinHasModule();
    }

    public override void Start()
    {
        base.Start();
        trashBin.moduleCompositionChanged.AddListener(_uiButton.RefreshInteractivity);
    }

    public override void Click()
    {
        base.Click();

        // Checked again because Click still runs when the button is not interactable; UIButton
        // then only plays its error sound.
        if (TrashBinHasModule())
        {
            _uiButton.SoundConfig?.Play("dump");
            Destroy(trashBin.Modules[0].gameObject);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        trashBin?.moduleCompositionChanged.RemoveListener(_uiButton.RefreshInteractivity);
    }
}
