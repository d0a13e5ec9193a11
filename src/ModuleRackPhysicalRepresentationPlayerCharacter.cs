/*
 * Shows a player character's module rack only while the modular screen is focused on that
 * character. Start reparents the view under the modular screen and adds the character to the focus
 * list if it is missing. It also subscribes animator syncing to battle and turn changes, and
 * visibility to squad composition changes. Show and Hide move the view between the origin and a
 * spot pushed back along z. OnDestroy undoes each subscription and the focus registration,
 * checking first that each manager still exists.
 */
using System.Linq;
using TMPro;
using UnityEngine;

public class ModuleRackPhysicalRepresentationPlayerCharacter : ModuleRackPhysicalRepresentation
{
    public SkillUI skillModularRackFireUI;
    public UIButton unplugButton;
    public UIButton skipTurnButton;

    public PlayerCharacter PlayerCharacter
    {
        get
        { 
            // The `as` cast yields null when the rack owner is not a PlayerCharacter, and every
            // member below reads the character through this property.
            return IHasModuleRack as PlayerCharacter; 
        }
    }

    public override bool IsVisible()
    {
        return ModularScreen.instance.focusConfig.Focusing == PlayerCharacter;
    }

    public override void Show()
    {
        base.Show();
        transform.localPosition = Vector3.zero;
    }

    public override void Hide()
    {
        base.Hide();
        // Hiding adds a local offset of -100 on z on top of base.Hide; Show puts the view back at
        // the origin.
        transform.localPosition = new Vector3(0, 0, -100);
    }

    public override void Start()
    {
        base.Start();
        
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(ExchangeValuesWithAnimator);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(ExchangeValuesWithAnimator);
        BasicManager<RunManager>.instance.currentRun.playerSquad.CompositionChanged += RefreshVisibility;

        transform.SetParent(ModularScreen.instance.transform);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        // The Contains guard keeps the focus list from holding the same character twice when
        // several views for it start.
        if (!ModularScreen.instance.focusConfig.combatantsToFocus.Contains(PlayerCharacter))
        {
            ModularScreen.instance.focusConfig.combatantsToFocus.Add(PlayerCharacter);
        }

        // The listeners only react to later changes, so visibility and button state are computed
        // once here.
        RefreshVisibility();
        RefreshButtonActivation();
    }

    public override void ExchangeValuesWithAnimator()
    {
        base.ExchangeValuesWithAnimator();
        // Three animator flags are pushed on every battle or turn change: on-the-go from the
        // character's turn system, rack liveness, and whether a battle sequence is current.
        Animator.SetBool("isOnTheGo", PlayerCharacter.TurnSystem.IsOnTheGo);
        Animator.SetBool("isLive", ModuleRack.IsLive);
        Animator.SetBool("isInBattle", BasicManager<BattleManager>.instance.CurrentBattleSequence);
    }

    private void RefreshButtonActivation()
    {
        // The unplug and skip-turn buttons are hidden whenever a TutorialManager instance is
        // valid. This is evaluated only at Start.
        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            unplugButton.gameObject.SetActive(false);
            skipTurnButton.gameObject.SetActive(false);
        }
        else
        {
            unplugButton.gameObject.SetActive(true);
            skipTurnButton.gameObject.SetActive(true);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(ExchangeValuesWithAnimator);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(ExchangeValuesWithAnimator);
        }

        if (BasicManager<RunManager>.IsInstanceValid && BasicManager<RunManager>.instance.currentRun && BasicManager<RunManager>.instance.currentRun.playerSquad)
        {
            BasicManager<RunManager>.instance.currentRun.playerSquad.CompositionChanged -= RefreshVisibility;
        }

        // The character is dropped from the focus list so focus cycling no longer reaches it once
        // this view is gone.
        if (ModularScreen.instance && ModularScreen.instance.focusConfig.combatantsToFocus.ToList().Contains(PlayerCharacter))
        {
            ModularScreen.instance.focusConfig.combatantsToFocus.Remove(PlayerCharacter);
        }
    }
}
