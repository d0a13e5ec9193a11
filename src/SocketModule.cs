/*
 * A rack socket that holds at most one module. Assigning Module enables the socket's own
 * selectable only while the socket is empty. It also moves the module's selectable into the
 * socket's group and notifies the rack of the composition change. AcceptsModule runs a fixed
 * sequence of interactivity checks and then any specificity. Each failure can raise a localized
 * error, either on the socket or on the dragged module. EstablishFromDataObject and ToDataObject
 * save and restore the socket id and its module.
 */
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Representation class for Module Sockets.
/// </summary>
public class SocketModule : Basic, IRepresentable, ISerializable, IHasFMODSound
{
	[SerializeField]
	protected RepresentationConfig representationConfig;

	[FormerlySerializedAs("moduleRack")]
	[SerializeField]
	private ModuleRack _rack;

	[SerializeField]
	public SocketModuleInteractivity interactivity;

	[SerializeField]
	private Module _module;

	[SerializeField]
	private FMODSoundConfig fMODSoundConfig;

	[SerializeField]
	protected SocketModuleSpecificity _specificity;

	public RepresentationConfig RepresentationConfig => representationConfig;

	public ModuleRack Rack
	{
		get
		{
			return _rack;
		}
		set
		{
			_rack = value;
		}
	}

	public Module Module
	{
		get
		{
			return _module;
		}
		set
		{
			// The backing field is set before the selectable and the rack event run, so listeners
			// see the new module.
			_module = value;
			Selectable selectable = RepresentationConfig.Selectable;
			if (selectable != null)
			{
				((Behaviour)selectable).enabled = _module == null;
				if (_module != null && _module.RepresentationConfig.Selectable != null)
				{
					_module.RepresentationConfig.Selectable.Group = selectable.Group;
				}
			}
			// The composition event fires on every assignment, including assigning null or the
			// same module, but only if a rack is set.
			Rack?.moduleCompositionChanged.Invoke();
		}
	}

	[field: SerializeField]
	public bool AllowModuleTweening { get; private set; } = true;

	public FMODSoundConfig SoundConfig => fMODSoundConfig;

	public SocketModuleSpecificity Specificity => _specificity;

	public SocketModuleRepresentationPhysical PhysicalRepresentation()
	{
		return RepresentationConfig.PhysicalRepresentation() as SocketModuleRepresentationPhysical;
	}

	/// <summary>
	/// Checks run in order and return at the first failure. Code and type mismatches report the
	/// same error key. Ownership and negotiability errors are raised on the dragged module rather
	/// than on the socket.
	/// </summary>
	public bool AcceptsModule(Module dragModule, bool throwErrorMessage = true)
	{
		if (interactivity.DropForbidden)
		{
			if (throwErrorMessage)
			{
				RepresentationConfig.ThrowError("error-socket-dropforbidden");
			}
			return false;
		}
		if (!interactivity.AcceptsModuleCode(dragModule))
		{
			if (throwErrorMessage)
			{
				RepresentationConfig.ThrowError("error-socket-wrongmoduletype");
			}
			return false;
		}
		if (!interactivity.AcceptsModuleType(dragModule))
		{
			if (throwErrorMessage)
			{
				RepresentationConfig.ThrowError("error-socket-wrongmoduletype");
			}
			return false;
		}
		if (interactivity.OnlyAcceptsPlayerOwnedModules && !dragModule.ModuleTrading.BelongsToPlayer)
		{
			if (throwErrorMessage)
			{
				dragModule.RepresentationConfig.ThrowError("error-module-notownedbyplayer");
			}
			return false;
		}
		if (interactivity.OnlyAcceptsNegotiableModules && dragModule.ModuleTrading.NotNegotiable)
		{
			if (throwErrorMessage)
			{
				dragModule.RepresentationConfig.ThrowError("error-module-notnegotiable");
			}
			return false;
		}
		// A socket specificity, when present, has the final say and gets the same error flag.
		// Without one, passing every check means the socket accepts the module.
		if ((bool)_specificity)
		{
			return _specificity.AcceptsModule(dragModule, throwErrorMessage);
		}
		return true;
	}

	/// <summary>
	/// The cast assumes the data object is a socket record. A module is instantiated by its file
	/// name only when one was saved, and nothing happens if the factory returns nothing.
	/// </summary>
	public void EstablishFromDataObject(DataObject dataObject)
	{
		DataObjectSocketModule dataObjectSocketModule = dataObject as DataObjectSocketModule;
		ID = dataObjectSocketModule.id;
		if (dataObjectSocketModule.module != null)
		{
			Module module = BasicManager<ModuleFactory>.instance.InstantiateModule(dataObjectSocketModule.module.fileName);
			if ((bool)module)
			{
				// The module is placed into this socket before its own saved state is restored.
				module.SocketPlacement.SetToSocket(this);
				module.EstablishFromDataObject(dataObjectSocketModule.module);
			}
		}
	}

	public DataObject ToDataObject(DataObject dataObject)
	{
		DataObjectSocketModule dataObjectSocketModule = dataObject as DataObjectSocketModule;
		dataObjectSocketModule.id = ID;
		// With no module, the module field of the passed object is left as it was rather than
		// cleared.
		if ((bool)Module)
		{
			dataObjectSocketModule.module = Module.ToDataObject() as DataObjectModule;
		}
		return dataObject;
	}
}
