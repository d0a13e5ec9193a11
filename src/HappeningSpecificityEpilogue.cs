/*
 * On entering, runs the base Enter and switches the screens to the modular and events layout.
 */
using UnityEngine;

public class HappeningSpecificityEpilogue : HappeningSpecificity
{
    public override void Enter()
    {
        base.Enter();
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.modular, ScreenModeRight.events);
    }
}
