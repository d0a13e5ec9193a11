/*
 * Holds the layout groups of the level screen half; chapter panels parent themselves under
 * chapterLayoutGroup.
 */
using UnityEngine.UI;

public class LevelScreen : ScreenHalf
{
	public LayoutGroup actRiderLayoutGroup;
	public LayoutGroup chapterLayoutGroup;
}
