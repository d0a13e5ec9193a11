/*
 * Supplies the localization key for a chapter's description, taken from the chapter its
 * superordinate representation shows.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ChapterUILevelScreenDisplayDescription : LocalizedDisplay, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")]
	[SerializeField]
	private BasicVisual _superordinateRepresentation;
	public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
	public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

	public Chapter Chapter => RepresentedObject as Chapter;

	/// <summary>
	/// A chapter with ID 3 yields "chapter-3"; when no Chapter is represented, the plain "chapter"
	/// key is used.
	/// </summary>
	public override string LocalizedStringSetID()
	{
		if(Chapter != null)
		{
			return "chapter-" + Chapter.ID;
		}
		return "chapter";
	}
}
