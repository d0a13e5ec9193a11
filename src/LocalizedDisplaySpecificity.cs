using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

/*
 * Represents a localised string with the possibility to inject specific values.
 * Is supposed to be used inside a LocalizedDisplay UI element.
 */
public class LocalizedDisplaySpecificity : MonoBehaviour
{
    /// <summary>
    /// The owning display whose string ID and refresh methods the subclasses use.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("localizedDisplay")]
    protected LocalizedDisplay _localizedDisplay;

    /// <summary>
    /// Base adds no placeholders; subclasses append theirs to this fresh dictionary.
    /// </summary>
    public virtual Dictionary<string, string> SpecificDynamicContent => new();

    public virtual bool IsVisible()
    {
        return true;
    }

    public virtual string SpecificLocalizedStringID => _localizedDisplay.localizedStringID;

    /// <summary>
    /// Localizes the chosen ID with the dynamic values filled in.
    /// </summary>
    public virtual string GrabLocalizedString()
    {
        return this.SpecificLocalizedStringID.Localize(SpecificDynamicContent);
    }

    public virtual void Start()
    {
    }

    public virtual void OnDestroy()
    {
    }
}
