/*
 * Drives the modular screen's prompt text. While an unanswered target query is open it uses
 * "message-prompt-selecttarget", filling $NAME$ and $MODULEICON$ from the querying rack object;
 * while a firing conflict is pending for the focused current combatant it uses
 * "message-prompt-selectnextmodule". IsVisible, the string ID and the dynamic content each reread
 * the current sequence. Listeners on screen layout, target query, ability query and focus changes
 * refresh visibility or text.
 */
using System.Collections.Generic;
public class LocalizedDisplaySpecificityModularScreenPrompt : LocalizedDisplaySpecificity
{
    private const string LOCALIZATION_STRING_MODULE_QUERY = "message-prompt-selecttarget";

    private const string LOCALIZATION_STRING_FIRING_CONFLICT = "message-prompt-selectnextmodule";

    /// <summary>
    /// Adds the name and icon placeholders on top of what the base supplies, only when the current
    /// sequence is a QueryTargetModule whose source action has a rack object.
    /// </summary>
    public override Dictionary<string, string> SpecificDynamicContent
    {
        get
        {
            Dictionary<string, string> dictionary = base.SpecificDynamicContent;
            if ((bool)BasicManager<SequenceQueue>.instance.CurrentSequence)
            {
                if ((BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTargetModule) is QueryTargetModule queryTargetModule && (bool)queryTargetModule.TargetQuerySource && (bool)queryTargetModule.TargetQuerySource.Action && queryTargetModule.TargetQuerySource.Action.GetRackObject() != null)
                {
                    IRackObject rackObject = queryTargetModule.TargetQuerySource.Action.GetRackObject();
                    if (rackObject != null)
                    {
                        dictionary.Add("$NAME$", rackObject.Name());
                    }
                    if (rackObject is Module module)
                    {
                        // Builds an icon token from the lowercased text of moduleIcon: a value
                        // whose ToString is "Bolt" becomes "$bolticon$". Rack objects that are not
                        // modules get an empty icon token, so the placeholder is still replaced.
                        dictionary.Add("$MODULEICON$", "$" + module.Configuration.moduleIcon.ToString().ToLower() + "icon$");
                    }
                    else
                    {
                        dictionary.Add("$MODULEICON$", "");
                    }
                }
            }
            return dictionary;
        }
    }

    public override string SpecificLocalizedStringID
    {
        get
        {
            // Checked first, so a firing conflict wins over a module query when both could apply;
            // with neither, the ID is empty.
            if (IsFiringConflict())
            {
                return "message-prompt-selectnextmodule";
            }
            if (IsModuleQuery())
            {
                return "message-prompt-selecttarget";
            }
            return string.Empty;
        }
    }

    public override bool IsVisible()
    {
        // A module query counts only with a current sequence and a current run; otherwise
        // visibility falls back to the firing-conflict check.
        if (!BasicManager<SequenceQueue>.instance.CurrentSequence || !BasicManager<RunManager>.instance.currentRun || !IsModuleQuery())
        {
            return IsFiringConflict();
        }
        return true;
    }

    private bool IsModuleQuery()
    {
        if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryTargetModule queryTargetModule)
        {
            if (!queryTargetModule.HasSelected)
            {
                if ((bool)queryTargetModule.TargetQuerySource)
                {
                    if (!queryTargetModule.autoTargeting)
                    {
                        return queryTargetModule.TargetQuerySource.Action.Combatant is PlayerCharacter;
                    }
                    return false;
                }
                // An unselected query with no source still counts as a module query; with a source
                // it counts only when targeting is manual and the source action belongs to a
                // PlayerCharacter.
                return true;
            }
            return false;
        }
        return false;
    }

    private bool IsFiringConflict()
    {
        if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryModuleFiringConflict queryModuleFiringConflict && !queryModuleFiringConflict.HasSelected && (bool)BasicManager<BattleManager>.instance.CurrentTurn())
        {
            // Only the combatant whose turn it is gets this prompt, and only when the screen is
            // focused on it.
            return ModularScreen.instance.focusConfig.Focusing == BasicManager<BattleManager>.instance.CurrentTurn().Combatant;
        }
        return false;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(_localizedDisplay.RefreshVisibility);
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(_localizedDisplay.RefreshVisibility);
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(_localizedDisplay.RefreshVisibility);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        ModularScreen.instance.focusConfig.FocusChanged += _localizedDisplay.RefreshVisibility;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<ScreenManager>.IsInstanceValid)
        {
            BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
        }
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
            BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        }
        ModularScreen.instance.focusConfig.FocusChanged -= _localizedDisplay.RefreshVisibility;
    }
}
