/*
 * Resolves a jack color change as a sequence step: it finds the target jack through the action
 * element's reference, picks a color by the element's mode, writes it to the jack's color config
 * and then yields once. In referenced-color mode the color is copied from a randomly chosen
 * referenced jack. In the other mode it is drawn at random from red, green and blue after removing
 * every color the referenced jacks already carry.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActionElementSequenceJackColorSetter : ActionElementSequence
{
    [SerializeField] protected Jack jack;
    public JackColor newColor;

    public override void Start()
    {
        base.Start();
        name = "Current Mutation";
    }

    public ActionElementJackColorSetter ColorSetter() { return this.ActionElement as ActionElementJackColorSetter; }


    protected override IEnumerator Content()
    {
        jack = (ColorSetter().jackReference as IObjectReference).GetReference(null) as Jack;

        if (ColorSetter().mode == JackColorSetMode.referencedColor)
        {
            newColor = (ColorSetter().jackReferencesForColor.Cast<IObjectReference>().Where(x => x.GetReference(this) != null).ToList().RandomElement().GetReference(this) as Jack).colorConfig.Color;
        }
        else if (ColorSetter().mode == JackColorSetMode.randomExceptForReferencedColor)
        {
            // Example: if the referenced jacks are red and blue, only green is left, so the jack
            // becomes green.
            List<JackColor> eligibleColors = new List<JackColor>() { JackColor.red, JackColor.green, JackColor.blue };
            foreach (var reference in ColorSetter().jackReferencesForColor.Cast<IObjectReference>().Where(x => x.GetReference(this) != null && x.GetReference(this) is Jack).Select(x => x.GetReference(this) as Jack))
            {
                if (eligibleColors.Contains(reference.colorConfig.Color))
                {
                    eligibleColors.Remove(reference.colorConfig.Color);
                }
            }
            newColor = eligibleColors.RandomElement();
        }
        jack.colorConfig.Color = newColor;

        yield return null;
    }
}
