/*
 * On start, focuses the modular screen on the Jackson player character; this class adds nothing on
 * close.
 */
using UnityEngine;

public class TutorialSequenceSpecificityLootFactoryPotion : TutorialSequenceSpecificity
{
    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        ModularScreen.instance.focusConfig.Focus(BasicManager<TutorialManager>.instance.PlayerCharacterJackson, true);
    }
}
