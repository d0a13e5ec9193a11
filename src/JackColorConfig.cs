/*
 * Tracks a jack's colour as a stored value plus an effective value. The effective value is derived
 * from status effects and the wired partner. Assigning Color stores the value and raises
 * colorChanged. EstablishColorFromData turns a saved string into a colour, mapping "primary",
 * "secondary" and "tertiary" to the run's settings for the first or second squad character.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Random = System.Random;

public class JackColorConfig : BasicConfig
{
    [SerializeField] protected JackColor color;

    public Jack Jack => Entity as Jack;

    /// <summary>
    /// The mutation effect wins; among several, the one with the most RemainingDuration supplies
    /// the boon's colour. Next, a partner whose raw colour is viral makes this jack read viral.
    /// Otherwise the stored colour is returned. The partner is read through ColorRaw because
    /// reading its Color would check this jack in turn and recurse between the two getters.
    /// </summary>
    public JackColor Color
    {
        get
        {
            if (Jack.StatusEffectBucket.HasStatusEffect("status-jackcolormutation"))
            {
                return (Jack.StatusEffectBucket.StatusEffects.Where(x => x.Code == "status-jackcolormutation").OrderByDescending(x => x.DurationConfig.RemainingDuration).Cast<StatusEffectBoon>().First().Boon as BoonJackColor).color;
            }
            else if (Jack.pluggingConfig.Wire && Jack.pluggingConfig.Wire.Other(Jack) && Jack.pluggingConfig.Wire.Other(Jack).colorConfig.ColorRaw == JackColor.viral)
            {
                return JackColor.viral;
            }
            
            return color;
        }
        set
        {
            // Only the stored colour changes, so Color can still read differently while a mutation
            // or viral partner applies.
            color = value;
            colorChanged.Invoke();
        }
    }

    public JackColor ColorRaw => color;

    public bool ColorMatch(JackColor otherColor)
    {
        // universal and viral act as wildcards on either side; any other pair must be equal.
        return otherColor == JackColor.universal || Color == JackColor.universal || otherColor == JackColor.viral || Color == JackColor.viral || Color == otherColor;
    }

    public void EstablishColorFromData(string colorString, ICombatant combatant)
    {
        if(combatant != null)
        {
            // The second character is checked first, and only when the squad has more than one.
            // The first branch needs a current run with a non-empty squad. For example, the second
            // character with "secondary" gets character2Secondary, any other string is parsed, and
            // a combatant outside the first two is always parsed.
            if(BasicManager<RunManager>.instance.currentRun.playerSquad.Characters().Count > 1 && combatant == BasicManager<RunManager>.instance.currentRun.playerSquad.Characters()[1])
            {
                if(colorString == "primary")
                {
                    Color = BasicManager<RunManager>.instance.currentRun.characterJackColorSettings.character2Primary;
                }
                else if(colorString == "secondary")
                {
                    Color = BasicManager<RunManager>.instance.currentRun.characterJackColorSettings.character2Secondary;
                }
                else if(colorString == "tertiary")
                {
                    Color = BasicManager<RunManager>.instance.currentRun.characterJackColorSettings.character2Tertiary;
                }
                else
                {
                    Color = ExtensionMethods.CurrentFromString(colorString);
                }
            }
            else if(combatant == BasicManager<RunManager>.instance.currentRun.playerSquad.Characters()[0])
            {
                if(colorString == "primary")
                {
                    Color = BasicManager<RunManager>.instance.currentRun.characterJackColorSettings.character1Primary;
                }
                else if(colorString == "secondary")
                {
                    Color = BasicManager<RunManager>.instance.currentRun.characterJackColorSettings.character1Secondary;
                }
                else if(colorString == "tertiary")
                {
                    Color = BasicManager<RunManager>.instance.currentRun.characterJackColorSettings.character1Tertiary;
                }
                else
                {
                    Color = ExtensionMethods.CurrentFromString(colorString);
                }
            }
            else
            {
                Color = ExtensionMethods.CurrentFromString(colorString);
            }
        }
        else
        {
            Color = ExtensionMethods.CurrentFromString(colorString);
        }
        
    }

    public UnityEvent colorChanged = new UnityEvent();
}
