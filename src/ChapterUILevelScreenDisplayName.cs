/*
 * Supplies the localization key for a chapter's name, built from the chapter code of the
 * superordinate representation.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ChapterUILevelScreenDisplayName : LocalizedDisplay, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")]
	[SerializeField]
	private BasicVisual _superordinateRepresentation;
	public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
	public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

	public Chapter Chapter => RepresentedObject as Chapter;

	public override string LocalizedStringSetID()
	{
		// Unlike the description display, this uses the chapter code rather than the ID, and falls
		// back to "chapter" when no chapter is present.
		if(Chapter)
		{
			return "name-" + Chapter.Code;
		}
		return "chapter";
	}
}
