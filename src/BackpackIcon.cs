/*
 * Tints an icon bright or muted depending on whether a backpack tutorial window is open and the
 * current run's backpack rack holds modules. Start subscribes RefreshColor to the rack's
 * composition-change event and to the tutorial-change event, so the colour is recomputed only when
 * one of those events fires. OnDestroy removes both listeners and checks each manager and object
 * first, because they may already be gone during teardown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BackpackIcon : IconSpecificity
{
    [SerializeField]
    private Color colorBright;
    [SerializeField]
    private Color colorMuted;

    /// <summary>
    /// Returns true only when a TutorialManager exists, one of its open windows has
    /// backpack-tutorial specificity, and the rack holds at least one module. Outside the tutorial
    /// this is always false, so the icon stays muted.
    /// </summary>
    protected bool IsBright()
    {
        if (BasicManager<TutorialManager>.IsInstanceValid &&
            BasicManager<TutorialManager>.instance.openWindows.Any(x => x.specificity is TutorialSequenceSpecificityBackpack))
        {

            return BasicManager<RunManager>.instance.currentRun.backpack.ModuleRack.Modules.Count > 0;
        }
        return false;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<RunManager>.instance.currentRun.backpack.ModuleRack.moduleCompositionChanged.AddListener(RefreshColor);
        BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(RefreshColor);
    }

    protected void RefreshColor()
    {
        if (IsBright())
        {
            _icon.image.color = colorBright;
        }
        else
        {
            _icon.image.color = colorMuted;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // The run and backpack are checked with Unity's object truthiness, so destroyed objects
        // count as missing.
        if (BasicManager<RunManager>.IsInstanceValid && BasicManager<RunManager>.instance.currentRun && BasicManager<RunManager>.instance.currentRun.backpack)
        {
            BasicManager<RunManager>.instance.currentRun.backpack?.ModuleRack?.moduleCompositionChanged.RemoveListener(RefreshColor);
        }

        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(RefreshColor);
        }
    }
}
