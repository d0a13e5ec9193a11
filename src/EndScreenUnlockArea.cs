/*
 * Shows this UI element only while the scope manager's unlock mode is Unlocks.
 */
using UnityEngine;

public class EndScreenUnlockArea : UIElement
{
    public override bool IsVisible()
    {
        return ScopeManager.instance.UnlockMode == UnlockMode.Unlocks;
    }
}
