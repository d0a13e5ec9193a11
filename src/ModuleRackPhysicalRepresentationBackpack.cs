/*
 * Rack view for a backpack, reparented under the modular screen. It is visible unless the backpack
 * is flagged DontShowBackpack, and then only while the focused object both holds a rack and
 * belongs to a PlayerSquad during a run. Show and Hide also move it between its shown position and
 * x = -100, in addition to the base behaviour.
 */
using UnityEngine;
public class ModuleRackPhysicalRepresentationBackpack : ModuleRackPhysicalRepresentation
{
    public Backpack Backpack => IHasModuleRack as Backpack;

    public override bool IsVisible()
    {
        if (!Backpack.DontShowBackpack)
        {
            return IsFocusingPlayerCharacter();
        }
        return false;
    }

    private bool IsFocusingPlayerCharacter()
    {
        if (BasicManager<RunManager>.IsInstanceValid && (bool)BasicManager<RunManager>.instance.currentRun && ModularScreen.instance.focusConfig.Focusing != null && ModularScreen.instance.focusConfig.Focusing is IHasModuleRack)
        {
            if (ModularScreen.instance.focusConfig.Focusing is IHasSquad hasSquad)
            {
                return hasSquad.Squad is PlayerSquad;
            }
        }
        return false;
    }

    public override void Start()
    {
        base.Start();
        // Start and Show place it at the same local position, and the scale is reset after
        // reparenting.
        base.transform.SetParent(ModularScreen.instance.transform);
        base.transform.localPosition = new Vector3(-3f, -0.5f, 0f);
        base.transform.localScale = Vector3.one;
        BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(RefreshVisibility);
    }

    public override void Show()
    {
        base.Show();
        base.transform.localPosition = new Vector3(-3f, -0.5f, 0f);
    }

    public override void Hide()
    {
        base.Hide();
        base.transform.localPosition = new Vector3(-100f, 0f, 0f);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<ScreenManager>.IsInstanceValid)
        {
            BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(RefreshVisibility);
        }
    }
}
