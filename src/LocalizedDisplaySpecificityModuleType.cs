/*
 * Lists the represented Module's types as localized text. The primary type comes first; any
 * additional types follow after an en dash, separated by commas.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityModuleType : LocalizedDisplaySpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] 
    [SerializeField] private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public Module Module => RepresentedObject as Module;
    
    public override string GrabLocalizedString()
    {
        // Type names are lowercased before lookup.
        string additional = Module.Configuration.PrimaryType.name.ToLower().Localize();
        if (Module.Configuration.AdditionalTypes.Count > 0)
        {
            additional += " – ";
            foreach (ModuleType type in Module.Configuration.AdditionalTypes)
            {
                additional += type.name.ToLower().Localize();
                // Example: primary type a with additional types b and c gives loc(a) – loc(b),
                // loc(c). Last() is compared by reference, so no comma follows the final entry.
                if (Module.Configuration.AdditionalTypes.Last() != type)
                {
                    additional += ", ";
                }
            }
        }

        return additional;
    }
}
