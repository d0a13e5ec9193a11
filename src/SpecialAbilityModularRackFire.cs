/*
 * Special ability that fires a module rack, selectable only when at least one module in the rack
 * will fire this turn. A click may first open a one-time tutorial window for one of two specific
 * player character configurations. When that happens the click does not select the ability.
 */
using System.Linq;
using UnityEngine;

public class SpecialAbilityModularRackFire : SpecialAbility
{
  public ModuleRack moduleRack;

  public override ModuleRack ModuleRack() => this.moduleRack;

  /// <summary>
  /// An empty rack gives false, because Any finds no module.
  /// </summary>
  public override bool CanBeSelectedForExecution(BasicSequence sequence) => base.CanBeSelectedForExecution(sequence) && this.moduleRack.Modules.Any<Module>((System.Func<Module, bool>) (x => x.ModuleAbility.WillBeFiredThisTurn()));

  public override void Click()
  {
    if (BasicManager<TutorialManager>.IsInstanceValid && BasicManager<TutorialManager>.instance.ShouldOpenTutorialWindowDualGenerator() && this.Combatant.CombatantConfiguration.Name == "playercharacter-slopperjackson")
    {
      // Marks this tutorial window as opened before creating it.
      BasicManager<TutorialManager>.instance.hasOpenedWindowDualGenerator = true;
      BasicManager<TutorialManager>.instance.InstantiateTutorialWindow(BasicManager<TutorialManager>.instance.tutorialWindowDualGenerator);
    }
    else if (BasicManager<TutorialManager>.IsInstanceValid && BasicManager<TutorialManager>.instance.ShouldOpenTutorialWindowPlasma() && this.Combatant.CombatantConfiguration.Name == "playercharacter-slopperjohnson")
    {
      BasicManager<TutorialManager>.instance.hasOpenedWindowPlasma = true;
      BasicManager<TutorialManager>.instance.InstantiateTutorialWindow(BasicManager<TutorialManager>.instance.tutorialWindowPlasma);
    }
    else
      base.Click();
  }
}
