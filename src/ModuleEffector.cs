/*
 * Module whose text form adds its total modification as a signed value, but only when that total
 * is nonzero.
 */
using UnityEngine;

public class ModuleEffector : Module
{
    public override string ToString()
    {
        string effectorName = base.ToString();

        if (modificationConfig.TotalModification != 0)
        {
            effectorName += " " + modificationConfig.TotalModification.SignedString();
        }

        return effectorName;
    }
}
