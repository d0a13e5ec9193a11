/*
 * Swaps a chapter panel background between an active and an inactive colour component, using the
 * panel's highlight rule and refreshing whenever the level changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterUILevelScreenBackground : UIElement
{
	public ChapterUILevelScreen chapterUI;
	public Chapter Chapter => chapterUI.Chapter;

	public Image image;

	public ImageColorChange colorSetActive;
	public ImageColorChange colorSetInactive;

    public override void Start()
    {
		base.Start();
        BasicManager<WorldManager>.instance.LevelChanged.AddListener(RefreshColor);
    }

    /// <summary>
    /// Exactly one of the two colour components is left enabled; highlighted panels get the active
    /// set.
    /// </summary>
    protected void RefreshColor()
	{
		if(chapterUI.ShouldBeHighlighted())
		{
			colorSetActive.enabled = true;
			colorSetInactive.enabled = false;
			return;
		}

		colorSetActive.enabled = false;
		colorSetInactive.enabled = true;
	}

    public override void OnDestroy()
    {
		base.OnDestroy();
        BasicManager<WorldManager>.instance.LevelChanged.RemoveListener(RefreshColor);
    }
}
