/*
 * Icon on a rack view whose visibility and bright tint follow the same test: whether the rack
 * owner's turn system reports on-the-go. Both refresh on each current-turn change, and the color
 * is also set once at Start.
 */
using TMPro;
using UnityEngine;

public class ModuleRackUIIcon : BasicIcon
{
    public ModuleRackPhysicalRepresentation moduleRackUI;
    public Color colorBright;
    public Color colorMuted;
    
    /// <summary>
    /// The rack owner is cast to ICombatant, which both visibility and tint read.
    /// </summary>
    public ICombatant Combatant => moduleRackUI.IHasModuleRack as ICombatant;
    
    public override bool IsVisible()
    {
        return Combatant.TurnSystem.IsOnTheGo;
    }
    /// <summary>
    /// This is the same test as IsVisible, so the icon is bright whenever it is shown.
    /// </summary>
    protected bool IsBright()
    {
        return Combatant.TurnSystem.IsOnTheGo;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshColor);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshVisibility);
        RefreshColor();
    }

    protected void RefreshColor()
    {
        if (IsBright())
        {
            image.color = colorBright;
        }
        else
        {
            image.color = colorMuted;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshColor);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshVisibility);
    }
}
