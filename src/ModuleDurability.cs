/*
 * Holds whether an entity with durability is destroyed, raising durabilityChanged on every write
 * of IsDestroyed, and joins save data through the two ISerializable methods.
 */
using UnityEngine;
using UnityEngine.Events;

public class ModuleDurability : BasicConfig, ISerializable
{
	public IHasDurability IHasDurability => Entity as IHasDurability;

	[SerializeField]
	protected bool isDestroyed;

	public bool IsDestroyed
	{
		get
		{
			return isDestroyed;
		}
		set
		{
			isDestroyed = value;
			durabilityChanged.Invoke();
		}
	}

	public UnityEvent durabilityChanged = new UnityEvent();

	public void EstablishFromDataObject(DataObject dataObject)
	{
	}

	public DataObject ToDataObject(DataObject dataObject)
	{
		return dataObject as DataObjectModuleDurability;
	}
}
