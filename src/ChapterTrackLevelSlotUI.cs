/*
 * Level slot holding its chapter, track and level; SetToTrack records the track and snaps the slot
 * into its layout group at zero offset and unit scale.
 */
using UnityEngine;

public class ChapterTrackLevelSlotUI : UIElement
{
	public Chapter chapter;

	public ChapterTrack track;

	public Level level;

	public void SetToTrack(ChapterTrack track)
	{
		this.track = track;
		((Transform)base.transform).SetParent(((Component)track.LayoutGroup()).transform);
		base.transform.localPosition = Vector3.zero;
		base.transform.localScale = Vector3.one;
	}
}
