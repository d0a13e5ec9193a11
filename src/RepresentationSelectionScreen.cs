/*
 * Exposes a serialized representation config and the object it represents, and on destroy removes
 * itself from that config's representations after the base teardown.
 */
using UnityEngine;

public class RepresentationSelectionScreen : UIElement, IRepresentation
{
	[SerializeField]
	protected RepresentationConfig representationConfig;

	public RepresentationConfig RepresentationConfig => representationConfig;

	public IRepresentable RepresentedObject => RepresentationConfig.IRepresentable;

	public override void OnDestroy()
	{
		base.OnDestroy();
		RemoveFromRepresentations();
	}

	public void RemoveFromRepresentations()
	{
		RepresentationConfig.RemoveRepresentation(this);
	}
}
