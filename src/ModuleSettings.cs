/*
 * Holds four per-module permission flags and copies them to and from a DataObjectModuleSettings:
 * EstablishFromDataObject reads them in, and ToDataObject writes them onto the caller's object and
 * returns it.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ModuleSettings : BasicConfig, ISerializable
{
    [FormerlySerializedAs("cannotBeTransmogrified")] public bool CannotBeTransmogrified;
    [FormerlySerializedAs("cannotBeSalvaged")] public bool CannotBeSalvaged;
    [FormerlySerializedAs("cannotBeTrashed")] public bool CannotBeTrashed;
    [FormerlySerializedAs("cannotBeSacrificed")] public bool CannotBeSacrificed;

    public Module Module => Entity as Module;

    /// <summary>
    /// The argument must be a DataObjectModuleSettings; any other type makes the as-cast yield
    /// null, and reading the first flag then throws a NullReferenceException.
    /// </summary>
    public void EstablishFromDataObject(DataObject dataObject)
    {
        var dataObjectModuleConfig = dataObject as DataObjectModuleSettings;

        CannotBeTransmogrified = dataObjectModuleConfig.CannotBeTransmogrified;
        CannotBeSalvaged = dataObjectModuleConfig.CannotBeSalvaged;
        CannotBeTrashed = dataObjectModuleConfig.CannotBeTrashed;
        CannotBeSacrificed = dataObjectModuleConfig.CannotBeSacrificed;
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        (dataObject as DataObjectModuleSettings).CannotBeTransmogrified = CannotBeTransmogrified;
        (dataObject as DataObjectModuleSettings).CannotBeSalvaged = CannotBeSalvaged;
        (dataObject as DataObjectModuleSettings).CannotBeTrashed = CannotBeTrashed;
        (dataObject as DataObjectModuleSettings).CannotBeSacrificed = CannotBeSacrificed;

        return dataObject as DataObjectModuleSettings;
    }
}
