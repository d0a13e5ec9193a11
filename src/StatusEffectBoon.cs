/*
 * A status effect that carries a Boon and passes its own lifecycle on to it. Generation and
 * removal are forwarded directly, and attachment changes are forwarded through the
 * AttachmentChanged event. The boon's state is saved and restored in the boon field of the same
 * DataObjectStatusEffect the base class fills.
 */
using UnityEngine;

public class StatusEffectBoon : StatusEffect, IHasBoon, ISerializable
{
  [SerializeField]
  protected Boon boon;
  public Boon Boon {
    get => boon;
    set => boon = value;
  }

  public override void OnGeneration()
  {
    base.OnGeneration();
    if (Boon)
    {
      Boon.OnGeneration();
    }
  }

  public override void Start()
  {
    base.Start();
    if (Boon)
    {
      // The subscription is made in Start, so attachment changes made before Start are not passed
      // to the boon.
      AttachmentChanged += Boon.OnAttachmentChanged;
    }
  }

  public override void OnDestroy()
  {
    if (Boon)
    {
      // The boon is told of its removal before base.OnDestroy takes the effect out of its holder's
      // bucket.
      Boon.OnRemoval();
      AttachmentChanged -= Boon.OnAttachmentChanged;
    }
    base.OnDestroy();
  }

  public override void EstablishFromDataObject(DataObject dataObject)
  {
    base.EstablishFromDataObject(dataObject);

    var dataObjectStatusEffect = dataObject as DataObjectStatusEffect;

    if (Boon && dataObjectStatusEffect.boon != null)
    {
      Boon.EstablishFromDataObject(dataObjectStatusEffect.boon);
    }
  }

  public override DataObject ToDataObject(DataObject dataObject)
  {
    base.ToDataObject(dataObject);

    var dataObjectStatusEffect = dataObject as DataObjectStatusEffect;

    if (Boon != null)
    {
      dataObjectStatusEffect.boon = Boon.ToDataObject() as DataObjectBoon;
    }

    // The method returns the same object it received, now filled by both the base class and the
    // boon.
    return dataObject;
  }
}
